/*
 * Builds and runs the database access for the t163rcm_analyse and t164rcm_kostnader tables, and
 * holds fixed select strings for several related tables, as one part of the partial class
 * cAnalysis. For each of the two tables, a DataSet method builds an empty DataTable with the
 * column layout. Set_*Command methods register parameterized SQL and its positional parameters on
 * the shared activeconn. Save_* methods adjust pending rows, set the matching command and hand the
 * whole table to activeconn for insert, update or delete. Results come back as strings, "OK" on
 * success and an error message otherwise. t163 rows carry a tick-based stamp that update and
 * delete match in their where clause.
 */
#region Imports

using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;

#endregion

namespace FDVSQL
{
    public partial class cAnalysis : cObject
    {
        #region Select statements

        /// <summary>
        /// Each select constant lists its columns explicitly and has no where or order clause, so
        /// as written it returns every row of its table. The columns here match the order and names
        /// of the DataTable built by t164rcm_kostnader_DataSet, so a fill from this query lines up
        /// with that schema.
        /// </summary>
        public const string sel_t164rcm_kostnader =
            @"select analyse_id, vedltype, intervtype, interv, interv_enh, " +
            @"interv2, interv2_enh, param1, param2 " +
            @"from t164rcm_kostnader";

        public const string sel_t165rcm_kost_rader =
            @"select analyse_id, vedltype, kosttype, kode, ant_pers, antall, antall_enh, pris " +
            @"from t165rcm_kost_rader";

        /// <summary>
        /// Like the other select strings in this region, this is a plain constant; only the t164
        /// and t165 strings have matching properties in the code below.
        /// </summary>
        public const string sel_t167rcm_beslutn =
            @"select analyse_id, nr, svar " +
            @"from t167rcm_beslutn";

        public const string sel_t185rcm_resdeler =
            @"select analyse_id, resdelkode, navn, enhet, kategori, ansk_tid, lagersted " +
            @"from t185rcm_resdeler";

        public const string sel_rcm_vedltilt =
            @"select analyse_id, vedltilt_id, vedltype, interv, interv_enh, " +
            @"valgtype, nedetid, nedetid_enh, avd, omstendighet, kommentar " +
            @"from rcm_vedltilt";

        public const string sel_rcm_revisjoner =
            @"select analyse_id, rev_analyse_id, revisjon, kommentar " +
            @"from rcm_revisjoner";

        /// <summary>
        /// Selects a code table by kode, with one description column per language suffix and
        /// further columns read alongside them.
        /// </summary>
        public const string sel_t233analysekategori =
            @"select kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, " +
            @"beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, " +
            @"vedlhold, jobbpakker, kostnader, feilinfo " +
            @"from t233analysekategori";

        public const string sel_analysehistorikk =
            @"select analyse_id, indeks, dato, brukerid, deltakere, kommentar " +
            @"from analysehistorikk";

        #endregion Select statements

        private double alfa;
        private double beta;
        private double driftstid;
        private double diskont;
        private double skrittlengde;
        private double ohint;
        private double anllevetid;
        private double tkint;

        private int i_mtbf;
        private double mtbf;

        private double kvkosttot;
        private double ohkosttot;
        private double tkkosttot;

        private double kvkost;
        private double ohkost;
        private double tkkost;
        private double tkinvest;
        private double tkgod;
        private double ukvsanns;
        private int nantoh;
        private int nanttk;

        private int i_rcmnedetid;
        private int i_rcminterval;

        /// <summary>
        /// Exposes the column list for t163rcm_analyse; Select_t163rcm_analyse builds its query
        /// from the same string, so both always name the same columns.
        /// </summary>
        public static string Fields_t163rcm_analyse
        {
            get { return fields_t163rcm_analyse; }
        }

        /// <summary>
        /// Built on each read by wrapping the column list in a select over the whole table, with no
        /// filter.
        /// </summary>
        public static string Select_t163rcm_analyse
        {
            get { return ("select " + fields_t163rcm_analyse + " from t163rcm_analyse"); }
        }

        #region t163rcm_analyse

        /// <summary>
        /// Registers the delete for t163rcm_analyse on activeconn. A row is removed only when both
        /// analyse_id and the stamp column still hold the values the row was loaded with, so a
        /// record saved by someone else in the meantime is not matched. Any exception while
        /// registering is caught and discarded, and the method returns normally either way.
        /// </summary>
        public void Set_t163rcm_analyse_DeleteCommand()
        {
            try
            {
                // The stamp column name comes from cStartData.timestampfieldname at run time, so
                // the same name must also be used for the DataTable column, which
                // t163rcm_analyse_DataSet does.
                string sql = "Delete from t163rcm_analyse where analyse_id = ? and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewDeleteCommand(sql);
                // Parameters bind to the "?" markers by position, so analyse_id must be registered
                // before the stamp to match the order in the where clause.
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Registers the 60-column insert for t163rcm_analyse on activeconn.
        /// Save_t163rcm_analyse_insert calls it just before sending added rows, after it has filled
        /// in the stamp, author, date and default key fields. Exceptions while registering are
        /// caught and ignored.
        /// </summary>
        public void Set_t163rcm_analyse_InsertCommand()
        {
            try
            {
                // The column list and the six rows of ten "?" markers both hold 60 entries; adding
                // or removing a column means changing the list, the markers, the parameter list
                // below and the DataTable schema together, keeping one order.
                string sql =
                    "insert into t163rcm_analyse " +
                    "(analyse_id, kategori, revisjon, objid, parent_objectid, " +
                    "analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, feilmode, " +
                    "feilaarsak, feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, gjelder_for, " +
                    "hendelse_tekst, aarsak_tekst, konsekvens_tekst, frekvens, konsekvens, " +
                    "driftstid, levetid, vedltype, anb_vedltype, avd, nedetid, nedetid_enh, " +
                    "okon_int, okon_int_enh, interv, interv_enh, omstendighet, " +
                    "status, utfort_av, utfort_dato, endret_av, endret_dato, " +
                    "kommentar, vedltekst, deteksjon, analysetype, " +
                    "ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, " +
                    "roshendelse, rosarsaksgrp, rosarsak, rosargumenter, rosstyrbarhet, roseksisterende, rosoppfolging, " +
                    "historikk, " +
                    cStartData.timestampfieldname +
                    ") values (" +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                // The parameters below follow the column order of the insert text exactly, because
                // "?" markers are filled by position and not by name. Sizes are the declared
                // lengths passed to activeconn; numeric types pass zero.
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "parent_objectid", "int", 0);
                activeconn.NewParameter("Insert", "analyseobjekt_tekst", "varchar2", 4000);
                activeconn.NewParameter("Insert", "funktype", "varchar2", 30);
                activeconn.NewParameter("Insert", "funksjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "funkfeil", "varchar2", 10);
                activeconn.NewParameter("Insert", "opertilst", "varchar2", 10);
                activeconn.NewParameter("Insert", "skjult", "varchar2", 3);
                activeconn.NewParameter("Insert", "feilmode", "varchar2", 10);
                activeconn.NewParameter("Insert", "feilaarsak", "varchar2", 10);
                activeconn.NewParameter("Insert", "feileffekt1", "varchar2", 4000);
                activeconn.NewParameter("Insert", "feileffekt2", "varchar2", 4000);
                activeconn.NewParameter("Insert", "mtbf", "double", 0);
                activeconn.NewParameter("Insert", "mtbf_enh", "varchar2", 3);
                activeconn.NewParameter("Insert", "mdt", "double", 0);
                activeconn.NewParameter("Insert", "mdt_enh", "varchar2", 3);
                activeconn.NewParameter("Insert", "gjelder_for", "varchar2", 10);
                activeconn.NewParameter("Insert", "hendelse_tekst", "varchar2", 4000);
                activeconn.NewParameter("Insert", "aarsak_tekst", "varchar2", 4000);
                activeconn.NewParameter("Insert", "konsekvens_tekst", "varchar2", 4000);
                activeconn.NewParameter("Insert", "frekvens", "varchar2", 10);
                activeconn.NewParameter("Insert", "konsekvens", "varchar2", 10);
                activeconn.NewParameter("Insert", "driftstid", "double", 0);
                activeconn.NewParameter("Insert", "levetid", "varchar2", 30);
                activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
                activeconn.NewParameter("Insert", "anb_vedltype", "varchar2", 10);
                activeconn.NewParameter("Insert", "avd", "varchar2", 10);
                activeconn.NewParameter("Insert", "nedetid", "double", 0);
                activeconn.NewParameter("Insert", "nedetid_enh", "varchar2", 3);
                activeconn.NewParameter("Insert", "okon_int", "double", 0);
                activeconn.NewParameter("Insert", "okon_int_enh", "varchar2", 3);
                activeconn.NewParameter("Insert", "interv", "double", 0);
                activeconn.NewParameter("Insert", "interv_enh", "varchar2", 3);
                activeconn.NewParameter("Insert", "omstendighet", "varchar2", 10);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "utfort_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "utfort_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
                activeconn.NewParameter("Insert", "vedltekst", "varchar2", 4000);
                activeconn.NewParameter("Insert", "deteksjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "analysetype", "varchar2", 10);
                activeconn.NewParameter("Insert", "ledeord", "varchar2", 10);
                activeconn.NewParameter("Insert", "rcm_erfaring", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_anb", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_innf", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rcm_spm", "varchar2", 4000);
                activeconn.NewParameter("Insert", "roshendelse", "varchar2", 10);
                activeconn.NewParameter("Insert", "rosarsaksgrp", "varchar2", 10);
                activeconn.NewParameter("Insert", "rosarsak", "varchar2", 10);
                activeconn.NewParameter("Insert", "rosargumenter", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rosstyrbarhet", "varchar2", 10);
                activeconn.NewParameter("Insert", "roseksisterende", "varchar2", 4000);
                activeconn.NewParameter("Insert", "rosoppfolging", "varchar2", 10);
                activeconn.NewParameter("Insert", "historikk", "varchar2", 4000);
                // The stamp column is the last column and last parameter;
                // Save_t163rcm_analyse_insert fills it with a tick string before the rows are
                // sent.
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
           }
            catch (Exception) {}
        }

        /// <summary>
        /// Registers the update for t163rcm_analyse. The set list writes all 60 columns, including
        /// analyse_id and a new stamp, and the where clause picks the record by analyse_id and the
        /// stamp it had before the change. If the stored stamp differs, no record matches.
        /// Exceptions while registering are caught and ignored.
        /// </summary>
        public void Set_t163rcm_analyse_UpdateCommand()
        {
            try
            {
                // There are 62 markers in all: 60 in the set list and two in the where clause,
                // matching the 62 parameters registered below in the same order.
                string sql =
                    "Update t163rcm_analyse set " +
                    "analyse_id = ?, kategori = ?, revisjon = ?, objid = ?, parent_objectid = ?, " +
                    "analyseobjekt_tekst = ?, funktype = ?, funksjon = ?, funkfeil = ?, opertilst = ?, skjult = ?, feilmode = ?, " +
                    "feilaarsak = ?, feileffekt1 = ?, feileffekt2 = ?, mtbf = ?, mtbf_enh = ?, mdt = ?, mdt_enh = ?, gjelder_for = ?, " +
                    "hendelse_tekst = ?, aarsak_tekst = ?, konsekvens_tekst = ?, frekvens = ?, konsekvens = ?, " +
                    "driftstid = ?, levetid = ?, vedltype = ?, anb_vedltype = ?, avd = ?, nedetid = ?, nedetid_enh = ?, " +
                    "okon_int = ?, okon_int_enh = ?, interv = ?, interv_enh = ?, omstendighet = ?, " +
                    "status = ?, utfort_av = ?, utfort_dato = ?, endret_av = ?, endret_dato = ?, " +
                    "kommentar = ?, vedltekst = ?, deteksjon = ?, analysetype = ?, " +
                    "ledeord = ?, rcm_erfaring = ?, rcm_anb = ?, rcm_innf = ?, rcm_spm = ?, " +
                    "roshendelse = ?, rosarsaksgrp = ?, rosarsak = ?, rosargumenter = ?, rosstyrbarhet = ?, roseksisterende = ?, rosoppfolging = ?, " +
                    "historikk = ?, " +
                    cStartData.timestampfieldname + " = ? " +
                    "where analyse_id = ? and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(sql);
                // analyse_id and the stamp in the set list are registered through NewParameterNew,
                // while the two where-clause values further down use NewParameterOld; the rest use
                // NewParameter, as in the insert.
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "parent_objectid", "int", 0);
                activeconn.NewParameter("Update", "analyseobjekt_tekst", "varchar2", 4000);
                activeconn.NewParameter("Update", "funktype", "varchar2", 30);
                activeconn.NewParameter("Update", "funksjon", "varchar2", 10);
                activeconn.NewParameter("Update", "funkfeil", "varchar2", 10);
                activeconn.NewParameter("Update", "opertilst", "varchar2", 10);
                activeconn.NewParameter("Update", "skjult", "varchar2", 3);
                activeconn.NewParameter("Update", "feilmode", "varchar2", 10);
                activeconn.NewParameter("Update", "feilaarsak", "varchar2", 10);
                activeconn.NewParameter("Update", "feileffekt1", "varchar2", 4000);
                activeconn.NewParameter("Update", "feileffekt2", "varchar2", 4000);
                activeconn.NewParameter("Update", "mtbf", "double", 0);
                activeconn.NewParameter("Update", "mtbf_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "mdt", "double", 0);
                activeconn.NewParameter("Update", "mdt_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "gjelder_for", "varchar2", 10);
                activeconn.NewParameter("Update", "hendelse_tekst", "varchar2", 4000);
                activeconn.NewParameter("Update", "aarsak_tekst", "varchar2", 4000);
                activeconn.NewParameter("Update", "konsekvens_tekst", "varchar2", 4000);
                activeconn.NewParameter("Update", "frekvens", "varchar2", 10);
                activeconn.NewParameter("Update", "konsekvens", "varchar2", 10);
                activeconn.NewParameter("Update", "driftstid", "double", 0);
                activeconn.NewParameter("Update", "levetid", "varchar2", 30);
                activeconn.NewParameter("Update", "vedltype", "varchar2", 10);
                activeconn.NewParameter("Update", "anb_vedltype", "varchar2", 10);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "nedetid", "double", 0);
                activeconn.NewParameter("Update", "nedetid_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "okon_int", "double", 0);
                activeconn.NewParameter("Update", "okon_int_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "interv", "double", 0);
                activeconn.NewParameter("Update", "interv_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "omstendighet", "varchar2", 10);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "utfort_av", "varchar2", 10);
                activeconn.NewParameter("Update", "utfort_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
                activeconn.NewParameter("Update", "vedltekst", "varchar2", 4000);
                activeconn.NewParameter("Update", "deteksjon", "varchar2", 10);
                activeconn.NewParameter("Update", "analysetype", "varchar2", 10);
                activeconn.NewParameter("Update", "ledeord", "varchar2", 10);
                activeconn.NewParameter("Update", "rcm_erfaring", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_anb", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_innf", "varchar2", 4000);
                activeconn.NewParameter("Update", "rcm_spm", "varchar2", 4000);
                activeconn.NewParameter("Update", "roshendelse", "varchar2", 10);
                activeconn.NewParameter("Update", "rosarsaksgrp", "varchar2", 10);
                activeconn.NewParameter("Update", "rosarsak", "varchar2", 10);
                activeconn.NewParameter("Update", "rosargumenter", "varchar2", 4000);
                activeconn.NewParameter("Update", "rosstyrbarhet", "varchar2", 10);
                activeconn.NewParameter("Update", "roseksisterende", "varchar2", 4000);
                activeconn.NewParameter("Update", "rosoppfolging", "varchar2", 10);
                activeconn.NewParameter("Update", "historikk", "varchar2", 4000);
                // Save_t163rcm_analyse_update overwrites the stamp with a new tick value before
                // sending, so this set-list value is the new stamp and differs from the one the
                // where clause compares against.
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                // These two fill the where clause and must stay last, matching the final two
                // markers; they need the key and stamp as the row held them when loaded, not the
                // values just set.
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Adds an empty table named s_table to ds_object, with the same 60 columns in the same
        /// order as the insert and update commands, plus the stamp column named by
        /// cStartData.timestampfieldname. DataSet.Tables.Add throws when a table of that name
        /// already exists; that exception, like any other here, is caught and discarded, so the
        /// existing table is left as it was.
        /// </summary>
        public void t163rcm_analyse_DataSet(ref DataSet ds_object, string s_table)
        {
            try
            {
                DataTable dt = new DataTable(s_table);
                dt.Columns.Add(new DataColumn("analyse_id", typeof(Int32)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("revisjon", typeof(string)));
                dt.Columns.Add(new DataColumn("objid", typeof(Int32)));
                dt.Columns.Add(new DataColumn("parent_objectid", typeof(Int32)));
                dt.Columns.Add(new DataColumn("analyseobjekt_tekst", typeof(string)));
                dt.Columns.Add(new DataColumn("funktype", typeof(string)));
                dt.Columns.Add(new DataColumn("funksjon", typeof(string)));
                dt.Columns.Add(new DataColumn("funkfeil", typeof(string)));
                dt.Columns.Add(new DataColumn("opertilst", typeof(string)));
                dt.Columns.Add(new DataColumn("skjult", typeof(string)));
                dt.Columns.Add(new DataColumn("feilmode", typeof(string)));
                dt.Columns.Add(new DataColumn("feilaarsak", typeof(string)));
                dt.Columns.Add(new DataColumn("feileffekt1", typeof(string)));
                dt.Columns.Add(new DataColumn("feileffekt2", typeof(string)));
                dt.Columns.Add(new DataColumn("mtbf", typeof(double)));
                dt.Columns.Add(new DataColumn("mtbf_enh", typeof(string)));
                dt.Columns.Add(new DataColumn("mdt", typeof(double)));
                dt.Columns.Add(new DataColumn("mdt_enh", typeof(string)));
                dt.Columns.Add(new DataColumn("gjelder_for", typeof(string)));
                dt.Columns.Add(new DataColumn("hendelse_tekst", typeof(string)));
                dt.Columns.Add(new DataColumn("aarsak_tekst", typeof(string)));
                dt.Columns.Add(new DataColumn("konsekvens_tekst", typeof(string)));
                dt.Columns.Add(new DataColumn("frekvens", typeof(string)));
                dt.Columns.Add(new DataColumn("konsekvens", typeof(string)));
                dt.Columns.Add(new DataColumn("driftstid", typeof(double)));
                dt.Columns.Add(new DataColumn("levetid", typeof(string)));
                dt.Columns.Add(new DataColumn("vedltype", typeof(string)));
                dt.Columns.Add(new DataColumn("anb_vedltype", typeof(string)));
                dt.Columns.Add(new DataColumn("avd", typeof(string)));
                dt.Columns.Add(new DataColumn("nedetid", typeof(double)));
                dt.Columns.Add(new DataColumn("nedetid_enh", typeof(string)));
                dt.Columns.Add(new DataColumn("okon_int", typeof(double)));
                dt.Columns.Add(new DataColumn("okon_int_enh", typeof(string)));
                dt.Columns.Add(new DataColumn("interv", typeof(double)));
                dt.Columns.Add(new DataColumn("interv_enh", typeof(string)));
                dt.Columns.Add(new DataColumn("omstendighet", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("utfort_av", typeof(string)));
                // The two date columns are typed DateTime, which matches the DateTime.Now values
                // the save methods write into them.
                dt.Columns.Add(new DataColumn("utfort_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("kommentar", typeof(string)));
                dt.Columns.Add(new DataColumn("vedltekst", typeof(string)));
                dt.Columns.Add(new DataColumn("deteksjon", typeof(string)));
                dt.Columns.Add(new DataColumn("analysetype", typeof(string)));
                dt.Columns.Add(new DataColumn("ledeord", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_erfaring", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_anb", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_innf", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_spm", typeof(string)));
                dt.Columns.Add(new DataColumn("roshendelse", typeof(string)));
                dt.Columns.Add(new DataColumn("rosarsaksgrp", typeof(string)));
                dt.Columns.Add(new DataColumn("rosarsak", typeof(string)));
                dt.Columns.Add(new DataColumn("rosargumenter", typeof(string)));
                dt.Columns.Add(new DataColumn("rosstyrbarhet", typeof(string)));
                dt.Columns.Add(new DataColumn("roseksisterende", typeof(string)));
                dt.Columns.Add(new DataColumn("rosoppfolging", typeof(string)));
                dt.Columns.Add(new DataColumn("historikk", typeof(string)));
                // The stamp is held as a string, since the save methods store a ToString of a tick
                // value in it.
                dt.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Sends the table's deletions for t163rcm_analyse through activeconn. If ds has no table
        /// named s_table, nothing is sent and "OK" is returned. Otherwise the delete command is set
        /// first and the result string from DeleteFromTable is returned; a DatabaseException yields
        /// its DatabaseMessage and any other exception its Message.
        /// </summary>
        public string Save_t163rcm_analyse_delete(ref DataSet ds, string s_table)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds.Tables[s_table];
                if (dt != null)
                {
                    // The command has to be registered on activeconn before DeleteFromTable runs,
                    // because the delete reads its SQL and parameters from there.
                    Set_t163rcm_analyse_DeleteCommand();
                    recordsaffected = activeconn.DeleteFromTable(dt);
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        /// <summary>
        /// Prepares added rows of t163rcm_analyse and inserts them. For each row in the Added state
        /// it writes a new stamp, the current user and time, and fills empty analyse_id, revisjon
        /// and gjelder_for; rows in other states are left alone. Then the insert command is set and
        /// the whole table goes to InsertIntoTable, whose string result is returned. A missing
        /// table returns "OK"; exceptions become their message strings.
        /// </summary>
        public string Save_t163rcm_analyse_insert(ref DataSet ds_object, string s_table, string s_bestref)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    // Adjust rows before posting them
                    for (int row = 0; row < dt.Rows.Count; row++)
                    {
                        DataRow dr = dt.Rows[row];
                        // Setting values on a row in the Added state keeps it Added, so these
                        // adjustments do not change which rows the insert sends.
                        if (dr.RowState == DataRowState.Added)
                        {
                            // The stamp is set on every added row regardless of any value already
                            // there; update and delete later match on it.
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            dr["utfort_av"] = cStartData.JTUser;
                            dr["utfort_dato"] = DateTime.Now;
                            // A null cell converts to an empty string through ToString, so both
                            // DBNull and an empty value count as missing. For example, a new row
                            // with no analyse_id gets the number from GetNextAnalysisId, and one
                            // with revisjon empty gets "0".
                            if (dr["analyse_id"].ToString().Length == 0)
                            {
                                // GetNextAnalysisId is called once per added row lacking a key, so
                                // two new rows in one save each get their own call.
                                dr["analyse_id"] = GetNextAnalysisId();
                            }
                            if (dr["revisjon"].ToString().Length == 0)
                            {
                                dr["revisjon"] = "0";
                            }
                            // Rows saved without gjelder_for get "E".
                            if (dr["gjelder_for"].ToString().Length == 0)
                            {
                                dr["gjelder_for"] = "E";
                            }

                            // SaveDownTimeCosts is called once for each added row, inside the loop
                            // and before the insert command is registered, so it runs before any
                            // row of this table is sent.
                            SaveDownTimeCosts();

                            // EndEdit closes any edit pending on the row; the insert command is
                            // registered only after the loop, once every added row is adjusted.
                            dr.EndEdit();
                        }
                    }

                    // Set fields for insert to this table in db
                    Set_t163rcm_analyse_InsertCommand();

                    //Update tables in database
                    recordsaffected = activeconn.InsertIntoTable(dt);
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        /// <summary>
        /// Prepares modified rows of t163rcm_analyse and sends the updates. Each row in the
        /// Modified state gets the current user and time in endret_av and endret_dato and a new
        /// stamp; then the update command is set and the whole table goes to UpdateTable. The
        /// returned string is "OK", the result of UpdateTable, or an exception message; a missing
        /// table returns "OK".
        /// </summary>
        public string Save_t163rcm_analyse_update(ref DataSet ds_object, string s_table)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    // Adjust rows before posting them
                    for (int row = 0; row < dt.Rows.Count; row++)
                    {
                        DataRow dr = dt.Rows[row];
                        // Only Modified rows are touched; Added and Deleted rows in the same table
                        // are left for the insert and delete methods.
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["endret_av"] = cStartData.JTUser;
                            dr["endret_dato"] = DateTime.Now;
                            // The new stamp replaces the current value, while the row keeps the
                            // loaded stamp as its original value, which the where clause of the
                            // update command compares against.
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();

                            // As in the insert, SaveDownTimeCosts runs once per modified row,
                            // before the update is sent.
                            SaveDownTimeCosts();

                            dr.EndEdit();
                        }
                    }

                    // Set fields for update to this table in db
                    Set_t163rcm_analyse_UpdateCommand();

                    //Update tables in database
                    recordsaffected = activeconn.UpdateTable(dt);
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        #endregion t163rcm_analyse

        #region t164rcm_kostnader

        /// <summary>
        /// Returns the fixed select string for t164rcm_kostnader; unlike the t163 properties this
        /// one is an instance property.
        /// </summary>
        public string Select_t164rcm_kostnader
        {
            get { return sel_t164rcm_kostnader; }
        }

        /// <summary>
        /// Registers the delete for t164rcm_kostnader, where a record is identified by analyse_id
        /// and vedltype together; this table has no stamp column. Exceptions while registering are
        /// caught and ignored.
        /// </summary>
        public void Set_t164rcm_kostnader_DeleteCommand()
        {
            try
            {
                string sql = "Delete from  t164rcm_kostnader where analyse_id = ? and vedltype = ?";

                activeconn.NewDeleteCommand(sql);
                // Both key parameters use NewParameterOld, in the order of the two markers in the
                // where clause.
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "vedltype", "varchar2", 10);

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Registers the nine-column insert for t164rcm_kostnader, one parameter per marker in
        /// column order. Exceptions while registering are caught and ignored.
        /// </summary>
        public void Set_t164rcm_kostnader_InsertCommand()
        {
            try
            {
                string sql = "Insert into t164rcm_kostnader (analyse_id, vedltype, intervtype, interv, interv_enh, interv2, interv2_enh, param1, param2) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
                // intervtype, interv_enh and interv2_enh are registered with length 1 in this
                // table.
                activeconn.NewParameter("Insert", "intervtype", "varchar2", 1);
                activeconn.NewParameter("Insert", "interv", "double", 0);
                activeconn.NewParameter("Insert", "interv_enh", "varchar2", 1);
                activeconn.NewParameter("Insert", "interv2", "double", 0);
                activeconn.NewParameter("Insert", "interv2_enh", "varchar2", 1);
                activeconn.NewParameter("Insert", "param1", "double", 0);
                activeconn.NewParameter("Insert", "param2", "double", 0);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Registers the update for t164rcm_kostnader. All nine columns are written, including the
        /// two key columns, and the where clause finds the record by the key the row had before the
        /// change, so editing vedltype on a loaded row changes that record's key. Exceptions while
        /// registering are caught and ignored.
        /// </summary>
        public void Set_t164rcm_kostnader_UpdateCommand()
        {
            try
            {
                string sql = "Update t164rcm_kostnader set analyse_id = ?, vedltype= ?, intervtype= ?, interv= ?, interv_enh= ?, interv2= ?, interv2_enh= ?, param1= ?, param2 = ? where analyse_id = ? and vedltype = ?";

                activeconn.NewUpdateCommand(sql);
                // The two key columns in the set list use NewParameterNew and the matching
                // where-clause values at the end use NewParameterOld, giving eleven parameters for
                // the eleven markers.
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "vedltype", "varchar2", 10);
                activeconn.NewParameter("Update", "intervtype", "varchar2", 1);
                activeconn.NewParameter("Update", "interv", "double", 0);
                activeconn.NewParameter("Update", "interv_enh", "varchar2", 1);
                activeconn.NewParameter("Update", "interv2", "double", 0);
                activeconn.NewParameter("Update", "interv2_enh", "varchar2", 1);
                activeconn.NewParameter("Update", "param1", "double", 0);
                activeconn.NewParameter("Update", "param2", "double", 0); 
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "vedltype", "varchar2", 10);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds an empty t164rcm_kostnader schema named s_tablename to ds_object, in the same
        /// column order as the select string and commands. Unlike the t163 version there is no try
        /// block, so an exception from Tables.Add, such as a duplicate table name, reaches the
        /// caller.
        /// </summary>
        public void t164rcm_kostnader_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dt = new DataTable(s_tablename);

            dt.Columns.Add(new DataColumn("analyse_id", typeof(Int32)));
            dt.Columns.Add(new DataColumn("vedltype", typeof(string)));
            dt.Columns.Add(new DataColumn("intervtype", typeof(string)));
            dt.Columns.Add(new DataColumn("interv", typeof(double)));
            dt.Columns.Add(new DataColumn("interv_enh", typeof(string)));
            dt.Columns.Add(new DataColumn("interv2", typeof(double)));
            dt.Columns.Add(new DataColumn("interv2_enh", typeof(string)));
            dt.Columns.Add(new DataColumn("param1", typeof(double)));
            dt.Columns.Add(new DataColumn("param2", typeof(double)));

            ds_object.Tables.Add(dt);
        }

        /// <summary>
        /// Adds one new row to the t164rcm_kostnader table of ds, creating that table first if ds
        /// lacks it, and sets only analyse_id; the other columns stay null. The string s_analyse is
        /// stored into an Int32 column, so a value such as "42" is converted, while a non-numeric
        /// or empty value throws before Rows.Add and the message is returned with no row added.
        /// </summary>
        public string InsertNewRow_t164rcm_kostnader(ref DataSet ds, string s_analyse)
        {
            string recordsaffected = "OK";

            try
            {
                // The table name is fixed here, matching the name the t164 save methods look up,
                // so rows added through this method are the ones those methods send.
                if (ds.Tables["t164rcm_kostnader"] == null)
                {
                    t164rcm_kostnader_DataSet(ref ds, "t164rcm_kostnader");
                }
                DataRow dr = ds.Tables["t164rcm_kostnader"].NewRow();
                dr["analyse_id"] = s_analyse;
                ds.Tables["t164rcm_kostnader"].Rows.Add(dr);
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        /// <summary>
        /// Sends added t164rcm_kostnader rows, first filling an empty analyse_id in each Added row
        /// with s_analyse. The table name is fixed, so ds_object must hold a table named
        /// t164rcm_kostnader; if it does not, nothing is sent and "OK" is returned.
        /// </summary>
        public string Save_t164rcm_kostnader_insert(ref DataSet ds_object, string s_analyse)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t164rcm_kostnader"];
                if (dt != null)
                {
                    // Adjust rows before posting them
                    for (int row = 0; row < dt.Rows.Count; row++)
                    {
                        DataRow dr = dt.Rows[row];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // As in the t163 insert, DBNull and empty both read as length zero, so
                            // a row made by InsertNewRow with a valid key keeps it and only rows
                            // without one take s_analyse.
                            if (dr["analyse_id"].ToString().Length == 0)
                            {
                                dr["analyse_id"] = s_analyse;
                            }
                            dr.EndEdit();
                        }
                    }

                    // Set fields for insert to this table in db
                    Set_t164rcm_kostnader_InsertCommand();
                    recordsaffected = activeconn.InsertIntoTable(dt);
                    // A result other than "OK" is thrown as a DatabaseException and caught just
                    // below, so the string returned comes from that exception's DatabaseMessage.
                    if (recordsaffected!= "OK") { throw new DatabaseException(recordsaffected); }
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        /// <summary>
        /// Sends modified t164rcm_kostnader rows through the update command. Rows are not given any
        /// extra values here; the loop only calls EndEdit on Modified rows. The same "OK" check and
        /// rethrow as the insert applies, and a missing table returns "OK".
        /// </summary>
        public string Save_t164rcm_kostnader_update(ref DataSet ds_object)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t164rcm_kostnader"];
                if (dt != null)
                {
                    // Adjust rows before posting them
                    for (int row = 0; row < dt.Rows.Count; row++)
                    {
                        DataRow dr = dt.Rows[row];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    // Set fields for update to this table in db
                    Set_t164rcm_kostnader_UpdateCommand();
                    recordsaffected = activeconn.UpdateTable(dt);
                    if (recordsaffected != "OK") { throw new DatabaseException(recordsaffected); }
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }

        /// <summary>
        /// Sends the deletions of the t164rcm_kostnader table, matching records on the key held in
        /// each row before the change. The "OK" check and rethrow match the insert and update
        /// methods, and a missing table returns "OK".
        /// </summary>
        public string Save_t164rcm_kostnader_delete(ref DataSet ds_object)
        {
            string recordsaffected = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t164rcm_kostnader"];
                if (dt != null)
                {
                    // Set fields for delete to this table in db
                    Set_t164rcm_kostnader_DeleteCommand();

                    // Update tables in database
                    recordsaffected = activeconn.DeleteFromTable(dt);
                    if (recordsaffected != "OK") { throw new DatabaseException(recordsaffected); }
                }
            }
            catch (DatabaseException exc)
            {
                recordsaffected = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                recordsaffected = exc.Message;
            }

            return recordsaffected;
        }
        #endregion t164rcm_kostnader

        #region t165rcm_kost_rader

        /// <summary>
        /// Returns the fixed select string for t165rcm_kost_rader; this region has no commands or
        /// schema method alongside it.
        /// </summary>
        public String Select_t165rcm_kost_rader
        {
            get { return sel_t165rcm_kost_rader; }
        }

        #endregion t165rcm_kost_rader
    }
}
