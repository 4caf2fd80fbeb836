/*
 * Brings property (matrikkel_grunn) and building (matrikkel_bygg) import rows into the proground
 * and probld tables. Each sync method first fills a derived key or address column, then flags
 * duplicate import rows with a PL/SQL cursor. It then inserts unmatched rows, copies changed
 * columns one at a time and flags which target rows have an import match. Most statements go
 * through the private wrappers, which write the SQL and its result text to a log file opened in
 * the constructor. Progress codes go to the BackgroundWorker, and any failure ends the method with
 * a message to the user.
 */
using System;
using System.Data.SqlClient;
using System.Configuration.Assemblies;
using System.ComponentModel;
using FDVLib;
using System.IO;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace RaldaFen
{
    public class MatrikkelSynk
    {
        /// <summary>
        /// Used only to send step codes through ReportProgress, so the worker passed in must allow
        /// progress reports or each call throws.
        /// </summary>
        private BackgroundWorker bgw_synk;
        private StreamWriter logfile;
        public MatrikkelSynk(BackgroundWorker bgw_synk_in)
        {
            // StreamWriter with a plain path overwrites any earlier matrikkelsynk.sql, so the log
            // only holds the latest session.
            logfile = new StreamWriter(Path.Combine(cStartData.JTTempPath, @"matrikkelsynk.sql"));
            bgw_synk = bgw_synk_in;
        }
        
        /// <summary>
        /// logfile is not set to null here, so call this only after the sync methods are done; any
        /// later logged statement would write to a closed writer.
        /// </summary>
        public void CloseStream()
        {       
            if (logfile != null)
            {       
                logfile.Close();
            }
        }

        private void WriteLog(String s_message)
        {     
            if (logfile != null)
            {       
                logfile.WriteLine(s_message);
            }
        }
        
        /// <summary>
        /// Writes the statement and then the helper's result text to the log; callers treat any
        /// result other than "OK" as a database error.
        /// </summary>
        private String RunSQLCommand(String s_upd)
        {

            WriteLog(s_upd);
            String s_ret = HelpClasses.RunSQLCommand(s_upd);
            WriteLog(s_ret);
            return s_ret;
            
        }

        private String RunInsertCommand(String s_upd)
        {

            WriteLog(s_upd);
            String s_ret = HelpClasses.RunInsertCommand(s_upd);
            WriteLog(s_ret);
            return s_ret;
        }

        private String RunUpdateCommand(String s_upd)
        {

            WriteLog(s_upd);
            String s_ret = HelpClasses.RunUpdateCommand(s_upd);
            WriteLog(s_ret);
            return s_ret;
            
        }

        /// <summary>
        /// Logs the query and the number returned, which lets a count decision be traced in the
        /// log.
        /// </summary>
        private int GetDBInt(String s_sql)
        {

            WriteLog(s_sql);
            int i_ret = HelpClasses.GetDBInt(s_sql);
            WriteLog(i_ret.ToString());
            return i_ret;
        }
        
       
        /// <summary>
        /// Order matters: codes must exist before duplicates are flagged, and the flags must exist
        /// before the insert and the column updates, whose scalar subqueries would return several
        /// rows per code without them.
        /// </summary>
        public void SynkroniserGrunnEiendommerInsert()
        {
            string s_ret = "OK";
            try
            {
                bgw_synk.ReportProgress(300);
                // Builds the key only where it is missing, using seksjonsnr or 0; e.g. kommunenr
                // 301, gardsnr 12, bruksnr 5 and no seksjonsnr give "301-12/5/0/0". This call goes
                // straight to HelpClasses and is not logged.
                s_ret = HelpClasses.RunUpdateCommand("update matrikkel_grunn set proground_code = kommunenr || '-' || gardsnr || '/' || bruksnr || '/' || " + isyDBC.isyNvl("seksjonsnr", "0") + " || '/0' where proground_code is null");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // Walks rows ordered by code with the largest eiendomflate_m2 first (then
                // oppgittareal, nulls last). The first row of each code gets 'N' and the rest 'J';
                // e.g. three rows sharing a code with areas 800, 500 and null are flagged N, J, J.
                string s_sqlPlsql = "declare cursor matr is " +
                " select duplikat, proground_code from matrikkel_grunn" +
                " order by proground_code, eiendomflate_m2 desc nulls last, oppgittareal desc nulls last" +
                " for update;" +
                " key varchar2(100) := '';" +
                " first boolean := true;" +
                " Begin " +
                " for c in matr loop" +
                " if c.proground_code <> key or first then" +
                " update matrikkel_grunn set duplikat = 'N' where current of matr;" +
                " else" +
                " update matrikkel_grunn set duplikat = 'J' where current of matr;" +
                " end if;" +
                " key := c.proground_code;" +
                " first := false;" +
                " end loop;" +
                " End; ";

                s_ret = RunSQLCommand(s_sqlPlsql);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // Null duplikat is counted as 'N', so rows never flagged still take part in the
                // count, insert and updates.
                string s_sqlCount = "select count(*) from matrikkel_grunn where " + isyDBC.isyNvl("duplikat", "'N'") +  " <> 'J'" +
                " and not exists " +
                "(select 1 from proground where proground.proground_code = matrikkel_grunn.proground_code)";
                int i_count = GetDBInt(s_sqlCount);

                // Skips the insert when nothing is new. Otherwise it reports 1000 plus the count,
                // e.g. 25 new codes give 1025.
                if (i_count > 0)
                {
                    bgw_synk.ReportProgress(1000 + i_count);
                    // Each new row gets an objid from objid_seq and imatrikkel 'J'; seksjonsnr
                    // goes into snr and kommunenr, gardsnr, bruksnr into komm, gnr, bnr.
                    string s_insert = "insert into proground (objid, proground_code, komm, gnr, bnr, eiendomflate_m2, oppgittareal, etablert, status, tinglyst_eier, " +
                    "ikke_tinglyst_eier, bygg, adr_bydelnr, bydelnavn, snr, av_tot, imatrikkel) " +
                    "(select objid_seq.nextval, proground_code, kommunenr, gardsnr, bruksnr, eiendomflate_m2, oppgittareal, etablert, status, tinglyst_eier, " +
                    "ikke_tinglyst_eier, bygg, adr_bydelnr, bydelnavn, seksjonsnr, av_tot, 'J' from matrikkel_grunn where " + isyDBC.isyNvl("duplikat", "'N'") + " <> 'J'" +
                    " and not exists (select 1 from proground where proground.proground_code = matrikkel_grunn.proground_code))";
                    s_ret = RunInsertCommand(s_insert);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                    
                }

                //Oppdatering av eksisterende rader
                string s_upd = "update proground set feltnavn_p = (select feltnavn_m from matrikkel_grunn where " + isyDBC.isyNvl("matrikkel_grunn.duplikat", "'N'") + " <> 'J'" +
                        " and proground.proground_code = matrikkel_grunn.proground_code)" +
                        " where exists (select 1 from matrikkel_grunn where " + isyDBC.isyNvl("matrikkel_grunn.duplikat","'N'") +  " <> 'J'" +
                        " and " + isyDBC.isyNvl("proground.feltnavn_p", "0") + " <> " + isyDBC.isyNvl("matrikkel_grunn.feltnavn_m", "0") +
                        " and proground.proground_code = matrikkel_grunn.proground_code)";

                // s_upd is a template: feltnavn_p (proground column) and feltnavn_m (import
                // column) are replaced per call. Rows are changed only where the values differ
                // after mapping null to 0, so null against 0 counts as equal and is left alone.
                // The progress codes 0 to 100 step by 10 through the columns.
                bgw_synk.ReportProgress(0);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "eiendomflate_m2").Replace("feltnavn_m", "eiendomflate_m2"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(10);                
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "oppgittareal").Replace("feltnavn_m", "oppgittareal"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                
                bgw_synk.ReportProgress(20);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "etablert").Replace("feltnavn_m", "etablert"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                            
                bgw_synk.ReportProgress(30);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "status").Replace("feltnavn_m", "status"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(40);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "tinglyst_eier").Replace("feltnavn_m", "tinglyst_eier"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(50);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "ikke_tinglyst_eier").Replace("feltnavn_m", "ikke_tinglyst_eier"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(60);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bygg").Replace("feltnavn_m", "bygg"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(70);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "adr_bydelnr").Replace("feltnavn_m", "adr_bydelnr"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(80);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bydelnavn").Replace("feltnavn_m", "bydelnavn"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(90);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "av_tot").Replace("feltnavn_m", "av_tot"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(100);

                bgw_synk.ReportProgress(400);
                // Together with the next statement every proground row ends up with imatrikkel 'J'
                // or 'N', depending on whether any import row, duplicate or not, has the same
                // code.
                s_ret = RunUpdateCommand("update proground set imatrikkel = 'J' where exists" +
                " (select 1 from matrikkel_grunn where " +
                "proground.proground_code = matrikkel_grunn.proground_code)");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(500);
                s_ret = RunUpdateCommand("update proground set imatrikkel = 'N' where not exists" +
                " (select 1 from matrikkel_grunn where " +
                "proground.proground_code = matrikkel_grunn.proground_code)");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                //for utgåtte eiendommer skal det ikke være noen eier i ikke_tinglyst_eier, For at forsikring ikke skal oversendes årlig
                bgw_synk.ReportProgress(550);
                // Applies to every proground row whose status starts with "utg", including rows
                // with no import match.
                s_ret = RunUpdateCommand("update proground set ikke_tinglyst_eier = null where status like 'utg%'");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
            }
            catch (DatabaseException dbe)
            {
                // The error is shown and the method returns normally; statements after the failing
                // one are not run, and the caller gets no signal of the failure.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ee)
            {
                cUserMessage.ShowMessage(ee.Message);
            }
        }

        /// <summary>
        /// Same steps as the property sync, keyed on bygningsnr. It also links buildings to
        /// properties through matrikkel_grunn.proground_code and duplikat, which
        /// SynkroniserGrunnEiendommerInsert fills, so that method should run first.
        /// </summary>
        public void SynkroniserBygningerInsert()
        {
            string s_ret = "OK";
            try
            {
                // Fills the address only where it is empty; e.g. gatenavn "Storgata", husnr 12 and
                // bokstav "B" give "Storgata 12B". This call is not logged.
                s_ret = HelpClasses.RunUpdateCommand("update matrikkel_bygg set b_gateadresse = b_gatenavn || ' ' || " + isyDBC.isyNumberToString("b_husnr") + " || b_bokstav where b_gateadresse is null");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // Keeps as 'N' the row per bygningsnr with the largest b_areal_brutto (then
                // bygg_2d_flate, nulls last) and flags the others 'J'.
                string s_sqlPlsql = "declare cursor matr is " +
                " select duplikat, bygningsnr from matrikkel_bygg" +
                " order by bygningsnr, b_areal_brutto desc nulls last, bygg_2d_flate desc nulls last" +
                " for update;" +
                " key varchar2(100) := '';" +
                " first boolean := true;" +
                " Begin " +
                " for c in matr loop" +
                " if c.bygningsnr <> key or first then" +
                " update matrikkel_bygg set duplikat = 'N' where current of matr;" +
                " else" +
                " update matrikkel_bygg set duplikat = 'J' where current of matr;" +
                " end if;" +
                " key := c.bygningsnr;" +
                " first := false;" +
                " end loop;" +
                " End; ";

                s_ret = RunSQLCommand(s_sqlPlsql);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                string s_sqlCount = "select count(*) from matrikkel_bygg where " + isyDBC.isyNvl("duplikat", "'N'") + " <> 'J'" +
                " and not exists " +
                "(select 1 from probld where probld.probld_code = matrikkel_bygg.bygningsnr)";

                int i_count = GetDBInt(s_sqlCount);

                if (i_count > 0)
                {
                    // New buildings are reported as a negative number, e.g. 40 new rows give -40,
                    // which sets them apart from the property code 1000 + n.
                    bgw_synk.ReportProgress(0 - i_count);

                    // Import columns are mapped onto differently named target columns
                    // (b_areal_brutto to bya, byggeaar to built_year, e_bydel to protown_code),
                    // and imatrikkel is set to 'J'.
                    string s_insert = "insert into probld (objid, probld_code, antbo, bya, bra, antalletasjer, address_1, address_2, probgrp_type, probld_status, " +
                    "vernestatus, informasjon, built_year, protown_code, imatrikkel) " +
                    "(select objid_seq.nextval, bygningsnr, antbo, b_areal_brutto, bygg_2d_flate, antalletasjer, " +
                    "b_gateadresse, b_adresse, bygningstypekode, bygningstatuskode, vernestatus, informasjon, byggeaar, e_bydel, 'J' " +
                    "from matrikkel_bygg where " + isyDBC.isyNvl("duplikat", "'N'") + " <> 'J'" +
                    " and not exists (select 1 from probld where probld.probld_code = matrikkel_bygg.bygningsnr))";
                    s_ret = RunInsertCommand(s_insert);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                // Sets proground_code only on buildings that still lack one and have an import
                // row. It takes the lowest code among non-duplicate property rows with the same
                // kommunenr, gardsnr and bruksnr; e.g. "301-12/5/0/0" and "301-12/5/1/0" give the
                // first. With no match the subquery yields null and the column stays empty. It
                // runs after the insert so new buildings get linked too.
                string s_update = "update probld set proground_code = (select min(matrikkel_grunn.proground_code) from matrikkel_bygg" +
                " inner join matrikkel_grunn on matrikkel_bygg.kommunenr = matrikkel_grunn.kommunenr" +
                " and matrikkel_bygg.gardsnr = matrikkel_grunn.gardsnr and matrikkel_bygg.bruksnr = matrikkel_grunn.bruksnr" +
                " where " + isyDBC.isyNvl("matrikkel_bygg.duplikat", "'N'") + " <> 'J' and " + isyDBC.isyNvl("matrikkel_grunn.duplikat", "'N'") + " <> 'J'" +
                " and probld.probld_code = matrikkel_bygg.bygningsnr)" +
                " where exists (select 1 from matrikkel_bygg where probld.proground_code is null and probld.probld_code = matrikkel_bygg.bygningsnr)";

                s_ret = RunUpdateCommand(s_update);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                //Oppdatering av eksisterende rader
                string s_upd = "update probld set feltnavn_p = (select feltnavn_m from matrikkel_bygg" +
                        " where  " + isyDBC.isyNvl("matrikkel_bygg.duplikat", "'N'") + " <> 'J'" +
                        " and probld.probld_code = matrikkel_bygg.bygningsnr)" +
                        " where exists (select 1 from matrikkel_bygg where " + isyDBC.isyNvl("matrikkel_bygg.duplikat", "'N'") + " <> 'J'" +
                        " and " + isyDBC.isyNvl("probld.feltnavn_p", "0") + " <> " + isyDBC.isyNvl("matrikkel_bygg.feltnavn_m", "0") +
                        " and probld.probld_code = matrikkel_bygg.bygningsnr and 112233 = 112233)";


                // This template also carries the always-true marker "112233 = 112233", which some
                // calls replace with an extra filter. Calls that keep it update whenever the
                // null-as-0 values differ. Calls that replace it stop a null or zero import value
                // from overwriting a stored one.
                bgw_synk.ReportProgress(101);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "antbo").Replace("feltnavn_m", "antbo"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(110);
                // bya is only refreshed when the import area is above 0; e.g. stored 120 and
                // import null stays 120.
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bya").Replace("feltnavn_m", "b_areal_brutto").Replace("112233 = 112233", isyDBC.isyNvl("matrikkel_bygg.b_areal_brutto","0") + " > 0"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(120);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bra").Replace("feltnavn_m", "bygg_2d_flate"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(130);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "antalletasjer").Replace("feltnavn_m", "antalletasjer"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(140);
                // The street address and the next field are only copied when the import value is
                // not null, so a missing address never blanks a stored one.
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "address_1").Replace("feltnavn_m", "b_gateadresse").Replace("112233 = 112233", "matrikkel_bygg.b_gateadresse is not null"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                bgw_synk.ReportProgress(150);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "address_2").Replace("feltnavn_m", "b_adresse").Replace("112233 = 112233", "matrikkel_bygg.b_adresse is not null"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(160);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "probgrp_type").Replace("feltnavn_m", "bygningstypekode"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(170);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "probld_status").Replace("feltnavn_m", "bygningstatuskode").Replace("112233 = 112233", "matrikkel_bygg.bygningstatuskode is not null"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(180);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "vernestatus").Replace("feltnavn_m", "vernestatus"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(190);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "informasjon").Replace("feltnavn_m", "informasjon"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(190);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "built_year").Replace("feltnavn_m", "byggeaar"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(190);
                s_ret = RunUpdateCommand(s_upd.Replace("feltnavn_p", "protown_code").Replace("feltnavn_m", "e_bydel").Replace("112233 = 112233", "matrikkel_bygg.e_bydel is not null"));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(200);

                // As for properties, every probld row gets imatrikkel 'J' when some import row has
                // its bygningsnr and 'N' otherwise.
                bgw_synk.ReportProgress(600);
                s_ret = RunUpdateCommand("update probld set imatrikkel = 'J' where exists" +
                " (select 1 from matrikkel_bygg where " +
                "probld.probld_code = matrikkel_bygg.bygningsnr)");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                bgw_synk.ReportProgress(700);
                s_ret = RunUpdateCommand("update probld set imatrikkel = 'N' where not exists" +
                " (select 1 from matrikkel_bygg where " +
                "probld.probld_code = matrikkel_bygg.bygningsnr)");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

            }
            catch (DatabaseException dbe)
            {
                // The message is shown and the method returns normally, leaving the remaining
                // steps unrun.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ee)
            {
                cUserMessage.ShowMessage(ee.Message);
            }
        }  
    }
   
}
