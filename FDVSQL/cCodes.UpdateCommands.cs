/*
 * Prepares parameterized UPDATE commands for a group of code and register tables, with one private
 * method per table, all built the same way. Each method assembles SQL text with unnamed ?
 * placeholders and passes it to the shared activeconn through NewUpdateCommand. It then registers
 * one parameter per placeholder, in the order the placeholders appear. Key columns are registered
 * twice: through NewParameterNew for their SET position and through NewParameterOld for the WHERE
 * clause. The parameter calls name no command, so they rely on activeconn holding the one just
 * created. Exceptions are caught and dropped inside each method.
 */
#region using...
using System;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
#endregion using...
namespace FDVSQL
{
    public partial class cCodes : cObject
    {

        /// <summary>
        /// Builds the update for t146person, the widest statement here, with 81 SET columns plus a
        /// two-column key, 83 placeholders in all. The SET list starts with the key columns firma_k
        /// and person_k. Because they also appear in the WHERE clause, the statement rewrites a
        /// row's key whenever the values bound for SET differ from those bound for WHERE.
        /// </summary>
        private void Set_t146person_UpdateCommand()
        {
            // Every call from here to the last parameter runs inside one try. An exception from
            // any of them ends the method at the empty catch below, so the calls after it are
            // skipped and the caller sees an ordinary return.
            try
            {
                // The placeholders carry no names, so the only link between a value and its column
                // is position. Adding, removing or reordering a column here means making the same
                // change at the same spot in the parameter list below. Otherwise every later value
                // lands in the wrong column.
                string strSQL = "update t146person set " +
                        "firma_k = ?, " +
                        "person_k = ?, " +
                        "person_t = ?, " +
                        "brukerid = ?, " +
                        "dir_tlf = ?, " +
                        "mobil_tlf = ?, " +
                        "epost = ?, " +
                        "funksjon = ?, " +
                        "avd = ?, " +
                        "pers_kat = ?, " +
                        "initialer = ?, " +
                        "mottaker = ?, " +
                        "saksbeh = ?, " +
                        "kopi_til = ?, " +
                        "godkjenn = ?, " +
                        "ansv_kode = ?, " +
                        "att_kode = ?, " +
                        "lonn_k = ?, " +
                        "status = ?, " +
                        "fodt_dato = ?, " +
                        "ansatt_dato = ?, " +
                        "sluttet_dato = ?, " +
                        "stilling = ?, " +
                        "adr_t1 = ?, " +
                        "adr_t2 = ?, " +
                        "adr_t3 = ?, " +
                        "adr_t4 = ?, " +
                        "paaror1_navn = ?, " +
                        "paaror1_rel = ?, " +
                        "paaror1_t1 = ?, " +
                        "paaror1_t2 = ?, " +
                        "paaror1_t3 = ?, " +
                        "paaror1_t4 = ?, " +
                        "paaror1_telefon = ?, " +
                        "paaror1_mobil = ?, " +
                        "paaror2_navn = ?, " +
                        "paaror2_rel = ?, " +
                        "paaror2_t1 = ?, " +
                        "paaror2_t2 = ?, " +
                        "paaror2_t3 = ?, " +
                        "paaror2_t4 = ?, " +
                        "paaror2_telefon = ?, " +
                        "paaror2_mobil = ?, " +
                        "merknad = ?, " +
                        "objectid = ?, " +
                        "mailbox = ?, " +
                        "flagged = ?, " +
                        "paaror1_adr_t1 = ?, " +
                        "paaror1_adr_t2 = ?, " +
                        "paaror1_adr_t3 = ?, " +
                        "paaror1_adr_t4 = ?, " +
                        "paaror2_adr_t1 = ?, " +
                        "paaror2_adr_t2 = ?, " +
                        "paaror2_adr_t3 = ?, " +
                        "paaror2_adr_t4 = ?, " +
                        "ansvbestill = ?, " +
                        "ansvutfor = ?, " +
                        "utfor = ?, " +
                        "gross_y_wage = ?, " +
                        "add_wage_pct = ?, " +
                        "emp_year_hours = ?, " +
                        "emp_week_hours = ?, " +
                        "emp_work_pct = ?, " +
                        "add_wage_amount = ?, " +
                        "last_update_date = ?, " +
                        "renholder = ?, " +
                        "fsemp_status = ?, " +
                        "arbeidsgruppe = ?, " +
                        "prosjektansv = ?, " +
                        "initiative_responsible = ?, " +
                        "stedfortreder = ?, " +
                        "stedfortreder_firma = ?, " +
                        "fravar_fra = ?, " +
                        "fravar_til = ?, " +
                        "created_by = ?, " +
                        "created_date = ?, " +
                        "modified_by = ?, " +
                        "modified_date = ?, " +
                        "may_approve_leases = ?, " +
                        "may_generate_invoicing_data = ?, " +
                        "may_approve_invoices = ? " +
                        "where firma_k = ? " +
"and person_k = ?";
                // The finished text is handed over before any parameter is added. The parameter
                // calls that follow pass only the "Update" tag and never the command, so they rely
                // on activeconn keeping this command between calls.
                activeconn.NewUpdateCommand(strSQL);
                // firma_k and person_k fill the first two SET placeholders through
                // NewParameterNew. The same two columns are registered again at the end with
                // NewParameterOld for the WHERE placeholders, so each key column takes two
                // positions in the parameter list.
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "person_t", "varchar2", 255);
                activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Update", "dir_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "epost", "varchar2", 255);
                activeconn.NewParameter("Update", "funksjon", "varchar2", 255);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "pers_kat", "varchar2", 10);
                activeconn.NewParameter("Update", "initialer", "varchar2", 10);
                activeconn.NewParameter("Update", "mottaker", "varchar2", 1);
                activeconn.NewParameter("Update", "saksbeh", "varchar2", 1);
                activeconn.NewParameter("Update", "kopi_til", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjenn", "varchar2", 1);
                activeconn.NewParameter("Update", "ansv_kode", "varchar2", 2);
                activeconn.NewParameter("Update", "att_kode", "varchar2", 6);
                activeconn.NewParameter("Update", "lonn_k", "varchar2", 30);
                activeconn.NewParameter("Update", "status", "varchar2", 10);
                // fodt_dato, ansatt_dato and sluttet_dato are the first date parameters. Like
                // every date, int and double parameter in this file, they are given 0 as the last
                // argument, where varchar2 parameters get a length.
                activeconn.NewParameter("Update", "fodt_dato", "date", 0);
                activeconn.NewParameter("Update", "ansatt_dato", "date", 0);
                activeconn.NewParameter("Update", "sluttet_dato", "date", 0);
                activeconn.NewParameter("Update", "stilling", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_rel", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_mobil", "varchar2", 255);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                // objectid is the first int in this statement. It sits between merknad, the
                // longest text column at 2000, and mailbox at 500.
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "mailbox", "varchar2", 500);
                activeconn.NewParameter("Update", "flagged", "varchar2", 1);
                activeconn.NewParameter("Update", "paaror1_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror1_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "paaror2_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "ansvbestill", "varchar2", 1);
                activeconn.NewParameter("Update", "ansvutfor", "varchar2", 1);
                activeconn.NewParameter("Update", "utfor", "varchar2", 1);
                // The six columns from gross_y_wage to add_wage_amount are the only double
                // parameters in this statement, and they must stay in this run to match the SET
                // list.
                activeconn.NewParameter("Update", "gross_y_wage", "double", 0);
                activeconn.NewParameter("Update", "add_wage_pct", "double", 0);
                activeconn.NewParameter("Update", "emp_year_hours", "double", 0);
                activeconn.NewParameter("Update", "emp_week_hours", "double", 0);
                activeconn.NewParameter("Update", "emp_work_pct", "double", 0);
                activeconn.NewParameter("Update", "add_wage_amount", "double", 0);
                activeconn.NewParameter("Update", "last_update_date", "date", 0);
                activeconn.NewParameter("Update", "renholder", "varchar2", 1);
                activeconn.NewParameter("Update", "fsemp_status", "varchar2", 32);
                activeconn.NewParameter("Update", "arbeidsgruppe", "varchar2", 10);
                activeconn.NewParameter("Update", "prosjektansv", "varchar2", 1);
                activeconn.NewParameter("Update", "initiative_responsible", "varchar2", 1);
                activeconn.NewParameter("Update", "stedfortreder", "varchar2", 10);
                activeconn.NewParameter("Update", "stedfortreder_firma", "varchar2", 30);
                activeconn.NewParameter("Update", "fravar_fra", "date", 0);
                activeconn.NewParameter("Update", "fravar_til", "date", 0);
                // created_by, created_date, modified_by and modified_date are plain SET
                // placeholders like the rest. This statement writes whatever values are bound to
                // them and fills nothing in by itself.
                activeconn.NewParameter("Update", "created_by", "varchar2", 30);
                activeconn.NewParameter("Update", "created_date", "date", 0);
                activeconn.NewParameter("Update", "modified_by", "varchar2", 30);
                activeconn.NewParameter("Update", "modified_date", "date", 0);
                // The last three SET columns are int, which makes may_approve_invoices placeholder
                // 81, the final SET position. The two key placeholders follow as numbers 82 and
                // 83.
                activeconn.NewParameter("Update", "may_approve_leases", "int", 0);
                activeconn.NewParameter("Update", "may_generate_invoicing_data", "int", 0);
                activeconn.NewParameter("Update", "may_approve_invoices", "int", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            // person_k closes the list at position 83, matching the "and person_k = ?" that ends
            // the SQL text. firma_k, just above, is position 82.
            activeconn.NewParameterOld("Update", "person_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t41personell_kategori, with 10 SET columns keyed by perskat_k,
        /// giving 11 placeholders and 11 parameter calls. The key is varchar2 of length 10 both in
        /// the SET list and in the WHERE clause, so its two registrations agree.
        /// </summary>
        private void Set_t41personell_kategori_UpdateCommand()
        {
            // If NewUpdateCommand or any parameter call throws, the rest of the calls are skipped
            // and the empty catch returns control without a signal. Callers cannot tell a partly
            // built command from a finished one by the return alone.
            try
            {
                // The six beskrivelse columns sit between the key and pris. This six-column block
                // recurs in many methods in this file, always in the order no, en, se, de, es, fr,
                // and the parameter calls repeat that order.
                string strSQL = "Update t41personell_kategori set " +
                        "perskat_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "pris = ?, " +
                        "intern_time = ?, " +
                        "status = ? " +
                        "where perskat_k = ?";
                // The command is created first, so perskat_k fills SET position 1 and the later
                // calls fill positions 2 to 11 in turn.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "perskat_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // pris is the only int column in this table, while intern_time and status after it
                // are single-character varchar2 values.
                activeconn.NewParameter("Update", "pris", "int", 0);
                activeconn.NewParameter("Update", "intern_time", "varchar2", 1);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "perskat_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t33leverandor, with 17 SET columns and the single key lev_k,
        /// giving 18 placeholders and 18 parameter calls.
        /// </summary>
        private void Set_t33leverandor_UpdateCommand()
        {
            try
            {
                // lev_k appears both first in the SET list and in the WHERE clause. With different
                // bound values the statement changes the row's lev_k; with equal ones it only
                // rewrites the other 16 columns.
                string strSQL = "Update t33leverandor set " +
                        "lev_k = ?, " +
                        "levnavn = ?, " +
                        "objectid = ?, " +
                        "refperson = ?, " +
                        "adr_t1 = ?, " +
                        "adr_t2 = ?, " +
                        "adr_t3 = ?, " +
                        "adr_t4 = ?, " +
                        "telefon = ?, " +
                        "telefax = ?, " +
                        "telex = ?, " +
                        "mobil_tlf = ?, " +
                        "merknad = ?, " +
                        "lev_url = ?, " +
                        "orgnr = ?, " +
                        "godkjent = ?, " +
                        "kategori = ? " +
                        "where lev_k = ?";
                // Only lev_k goes through NewParameterNew; the other 16 SET columns use
                // NewParameter, in the same order as the column list.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "levnavn", "varchar2", 255);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "refperson", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "telefax", "varchar2", 255);
                activeconn.NewParameter("Update", "telex", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                // merknad allows 2000 characters, the longest column in this statement. orgnr,
                // godkjent and kategori after it are short values of 10, 1 and 1.
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "lev_url", "varchar2", 255);
                activeconn.NewParameter("Update", "orgnr", "varchar2", 10);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "kategori", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "lev_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t112dok_prosjekt, with five SET columns keyed by prosj_ref, giving
        /// six placeholders. prosj_ref, konto and tilgjengelig_i share the length 30.
        /// </summary>
        private void Set_t112dok_prosjekt_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t112dok_prosjekt set " +
                        "prosj_ref = ?, " +
                        "prosj_navn = ?, " +
                        "status = ?, " +
                        "konto = ?, " +
                        "tilgjengelig_i = ? " +
                        "where prosj_ref = ?";
                activeconn.NewUpdateCommand(strSQL);
                // Keep this length in step with the NewParameterOld call for prosj_ref below,
                // which binds the same column for the WHERE clause.
                activeconn.NewParameterNew("Update", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "tilgjengelig_i", "varchar2", 30);
                //Where part...
            activeconn.NewParameterOld("Update", "prosj_ref", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t127klassifisering: the key viktig_k plus the six beskrivelse
        /// columns make seven SET placeholders, followed by one WHERE placeholder.
        /// </summary>
        private void Set_t127klassifisering_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t127klassifisering set " +
                        "viktig_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ? " +
                        "where viktig_k = ?";
                // viktig_k opens the parameters at position 1 and reappears through
                // NewParameterOld at position 8, the last placeholder.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "viktig_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                //Where part...
            activeconn.NewParameterOld("Update", "viktig_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t220jobbspes_kode: the key kode, six beskrivelse columns and
        /// prosj_ref, nine placeholders in all.
        /// </summary>
        private void Set_t220jobbspes_kode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t220jobbspes_kode set " +
                        "kode = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "prosj_ref = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // prosj_ref is the eighth and last SET placeholder, directly before the WHERE
                // kode, and is registered with length 18 in this statement.
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 18);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t23jobb_kategori, with nine SET columns keyed by jobbkat_k, giving
        /// ten placeholders.
        /// </summary>
        private void Set_t23jobb_kategori_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t23jobb_kategori set " +
                        "jobbkat_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "status = ?, " +
                        "indeks = ? " +
                        "where jobbkat_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "jobbkat_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                // indeks is the last SET column and the only int in this table, so it must stay
                // the ninth parameter, directly before the WHERE key.
                activeconn.NewParameter("Update", "indeks", "int", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "jobbkat_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t239sja_konf, the one single-key table in this file whose key,
        /// sjapkt_nr, is an int. It has eight SET columns and nine placeholders.
        /// </summary>
        private void Set_t239sja_konf_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t239sja_konf set " +
                        "sjapkt_nr = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "sja_beskrivelse = ? " +
                        "where sjapkt_nr = ?";
                activeconn.NewUpdateCommand(strSQL);
                // sjapkt_nr is registered as int with 0 in both its SET and WHERE positions,
                // unlike the varchar2 keys of the other single-key tables.
                activeconn.NewParameterNew("Update", "sjapkt_nr", "int", 0);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // sja_beskrivelse allows 4000 characters, the largest length registered in this
                // file.
                activeconn.NewParameter("Update", "sja_beskrivelse", "varchar2", 4000);
                //Where part...
            activeconn.NewParameterOld("Update", "sjapkt_nr", "int", 0);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t124arsak: the key arsak_k, six beskrivelse columns and status_k,
        /// nine placeholders. Apart from the key name, the layout matches t123omstendighet below.
        /// </summary>
        private void Set_t124arsak_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t124arsak set " +
                        "arsak_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "status_k = ? " +
                        "where arsak_k = ?";
                // arsak_k fills SET position 1 here and WHERE position 9 through the
                // NewParameterOld call after the status_k parameter.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "status_k", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "arsak_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t123omstendighet with the same layout as t124arsak: the key
        /// omstendig_k at position 1 and again at position 9 in the WHERE clause.
        /// </summary>
        private void Set_t123omstendighet_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t123omstendighet set " +
                        "omstendig_k = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "status_k = ? " +
                        "where omstendig_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "omstendig_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // status_k is a single-character varchar2 and the last SET placeholder, number 8.
                activeconn.NewParameter("Update", "status_k", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "omstendig_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t148tema, one of two three-placeholder statements here along with
        /// t248avskrivning. tema_k and tema_t are set, and tema_k is matched in the WHERE clause.
        /// </summary>
        private void Set_t148tema_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t148tema set " +
                        "tema_k = ?, " +
                        "tema_t = ? " +
                        "where tema_k = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "tema_k", "varchar2", 10);
                activeconn.NewParameter("Update", "tema_t", "varchar2", 255);
                //Where part...
            activeconn.NewParameterOld("Update", "tema_k", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t151artskode: kode, navn and skjult_kode keyed by kode, four
        /// placeholders.
        /// </summary>
        private void Set_t151artskode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t151artskode set " +
                        "kode = ?, " +
                        "navn = ?, " +
                        "skjult_kode = ? " +
                        "where kode = ?";
                // kode here is varchar2 of length 30, and the NewParameterOld call for the WHERE
                // clause repeats that length.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "skjult_kode", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t186art_avg, whose two columns art and avgift together form the
        /// key. With no non-key column, the statement can only change a row's key: it finds the row
        /// by the two WHERE values and writes the two SET values, four placeholders in all.
        /// </summary>
        private void Set_t186art_avg_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t186art_avg set " +
                        "art = ?, " +
                        "avgift = ? " +
                        "where art = ? " +
"and avgift = ?";
                activeconn.NewUpdateCommand(strSQL);
                // Both SET placeholders are key columns, so both use NewParameterNew and none use
                // NewParameter.
                activeconn.NewParameterNew("Update", "art", "varchar2", 30);
                activeconn.NewParameterNew("Update", "avgift", "varchar2", 30);
                //Where part...
            activeconn.NewParameterOld("Update", "art", "varchar2", 30);
            // avgift closes the list at position 4, matching the "and avgift = ?" at the end of
            // the SQL text; art, above, is position 3.
            activeconn.NewParameterOld("Update", "avgift", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t152avgiftskode: kode, navn, avg_type and sats_belop keyed by
        /// kode, five placeholders. sats_belop is the only double outside t146person.
        /// </summary>
        private void Set_t152avgiftskode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t152avgiftskode set " +
                        "kode = ?, " +
                        "navn = ?, " +
                        "avg_type = ?, " +
                        "sats_belop = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "avg_type", "varchar2", 1);
                activeconn.NewParameter("Update", "sats_belop", "double", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t153objektkode, with five SET columns keyed by kode, giving six
        /// placeholders; aar is the single int.
        /// </summary>
        private void Set_t153objektkode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t153objektkode set " +
                        "kode = ?, " +
                        "navn = ?, " +
                        "omrade_k = ?, " +
                        "gruppe_k = ?, " +
                        "aar = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "omrade_k", "varchar2", 10);
                activeconn.NewParameter("Update", "gruppe_k", "varchar2", 10);
                // aar is the fifth and last SET placeholder, which makes the WHERE kode
                // placeholder number 6.
                activeconn.NewParameter("Update", "aar", "int", 0);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t154aktivitetskode: kode, navn, firma_k and person_k, keyed by
        /// kode alone. Here firma_k and person_k are ordinary SET columns, with the same varchar2
        /// lengths, 30 and 10, as the key of t146person.
        /// </summary>
        private void Set_t154aktivitetskode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t154aktivitetskode set " +
                        "kode = ?, " +
                        "navn = ?, " +
                        "firma_k = ?, " +
                        "person_k = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 30);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 30);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t245budsjettrevisjon, keyed by the three int columns aar, periode
        /// and rev. The SET list holds five columns and the WHERE clause three, for eight
        /// placeholders.
        /// </summary>
        private void Set_t245budsjettrevisjon_UpdateCommand()
        {
            try
            {
                // The WHERE clause lists aar, periode and rev in the same order as the SET list,
                // and the three NewParameterOld calls below follow that order. Swapping two of
                // them would look up the row using values meant for a different column.
                string strSQL = "Update t245budsjettrevisjon set " +
                        "aar = ?, " +
                        "periode = ?, " +
                        "rev = ?, " +
                        "navn = ?, " +
                        "laast = ? " +
                        "where aar = ? " +
"and periode = ? " +
"and rev = ?";
                activeconn.NewUpdateCommand(strSQL);
                // The three key parameters come first through NewParameterNew, filling SET
                // positions 1 to 3; navn and laast take positions 4 and 5.
                activeconn.NewParameterNew("Update", "aar", "int", 0);
                activeconn.NewParameterNew("Update", "periode", "int", 0);
                activeconn.NewParameterNew("Update", "rev", "int", 0);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "laast", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "aar", "int", 0);
            // periode and rev take WHERE positions 7 and 8, after aar at position 6.
            activeconn.NewParameterOld("Update", "periode", "int", 0);
            activeconn.NewParameterOld("Update", "rev", "int", 0);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t248avskrivning: kode and navn keyed by kode, three placeholders
        /// and three parameter calls.
        /// </summary>
        private void Set_t248avskrivning_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t248avskrivning set " +
                        "kode = ?, " +
                        "navn = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t74relasjonskode: the key kode plus the six beskrivelse columns,
        /// eight placeholders. The layout matches t127klassifisering, except for the key name.
        /// </summary>
        private void Set_t74relasjonskode_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t74relasjonskode set " +
                        "kode = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ? " +
                        "where kode = ?";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t263kvittpunkter, keyed by kategori and indeks together. It has 11
        /// SET columns and two WHERE columns, 13 placeholders in all.
        /// </summary>
        private void Set_t263kvittpunkter_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t263kvittpunkter set " +
                        "kategori = ?, " +
                        "indeks = ?, " +
                        "kvittype = ?, " +
                        "ledetekst_no = ?, " +
                        "ledetekst_en = ?, " +
                        "ledetekst_se = ?, " +
                        "ledetekst_de = ?, " +
                        "ledetekst_es = ?, " +
                        "ledetekst_fr = ?, " +
                        "godkjenn_utf = ?, " +
                        "godkjenn_lukk = ? " +
                        "where kategori = ? " +
"and indeks = ?";
                // The two key columns open the SET list in the same order they take in the WHERE
                // clause, kategori then indeks.
                activeconn.NewUpdateCommand(strSQL);
                // The key mixes types: kategori is varchar2 of length 10 and indeks is int, and
                // each type is repeated in the matching NewParameterOld call below.
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterNew("Update", "indeks", "int", 0);
                activeconn.NewParameter("Update", "kvittype", "varchar2", 10);
                activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "godkjenn_utf", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjenn_lukk", "varchar2", 1);
                //Where part...
            activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
            // indeks is position 13, the last placeholder, after kategori at 12.
            activeconn.NewParameterOld("Update", "indeks", "int", 0);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t265kvittskjemaer, with 10 SET columns keyed by kategori alone,
        /// giving 11 placeholders. Its columns overlap those of t263kvittpunkter, but it has no
        /// indeks column and its key has one part.
        /// </summary>
        private void Set_t265kvittskjemaer_UpdateCommand()
        {
            try
            {
                // The text ends with a space after the last placeholder. This adds no placeholder,
                // so the parameter count stays at 11.
                string strSQL = "Update t265kvittskjemaer set " +
                        "kategori = ?, " +
                        "ledetekst_no = ?, " +
                        "ledetekst_en = ?, " +
                        "ledetekst_se = ?, " +
                        "ledetekst_de = ?, " +
                        "ledetekst_es = ?, " +
                        "ledetekst_fr = ?, " +
                        "godkjenn_utf = ?, " +
                        "godkjenn_lukk = ?, " +
                        "skjematype = ? " +
                        "where kategori = ? ";
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "godkjenn_utf", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjenn_lukk", "varchar2", 1);
                // skjematype is the tenth and last SET parameter, directly before the WHERE key.
                activeconn.NewParameter("Update", "skjematype", "varchar2", 10);
                //Where part...
            activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
        }catch(System.Exception ){
}
        }
        /// <summary>
        /// Builds the update for t113dok_type: the key kode, six beskrivelse columns, type_start
        /// and type_ext, ten placeholders.
        /// </summary>
        private void Set_t113dok_type_UpdateCommand()
        {
            try
            {
                string strSQL = "Update t113dok_type set " +
                        "kode = ?, " +
                        "beskrivelse_no = ?, " +
                        "beskrivelse_en = ?, " +
                        "beskrivelse_se = ?, " +
                        "beskrivelse_de = ?, " +
                        "beskrivelse_es = ?, " +
                        "beskrivelse_fr = ?, " +
                        "type_start = ?, " +
                        "type_ext = ? " +
                        "where kode = ?";
                // Nine SET parameters follow, kode first through NewParameterNew, then one
                // NewParameterOld for the WHERE kode.
                activeconn.NewUpdateCommand(strSQL);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // type_start allows 500 characters and type_ext 3. Both are ordinary SET columns
                // between the descriptions and the WHERE key.
                activeconn.NewParameter("Update", "type_start", "varchar2", 500);
                activeconn.NewParameter("Update", "type_ext", "varchar2", 3);
                //Where part...
            activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
        }catch(System.Exception ){
}
        }
    }
}
