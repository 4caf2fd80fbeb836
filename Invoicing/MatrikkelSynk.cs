/*
 * Copies land registry data from the staging tables matrikkel_grunn and matrikkel_bygg into the
 * proground and probld tables, in two independent methods. Each method first fills a derived key
 * column in staging and marks all but one staging row per key as a duplicate. It then inserts
 * missing targets and refreshes changed target columns one at a time. Finally it flags which
 * targets exist in staging. Every statement but the first in each method goes through a wrapper
 * that writes the SQL and its result string to a log file. Progress and counts are reported
 * through the BackgroundWorker passed to the constructor.
 */
using System;
using System.Linq;
using System.ComponentModel;
using CommonLibraries.DatabaseManager;
using FDVLib;
using System.IO;

namespace Invoicing
{
    public class MatrikkelSynk
    {
        /// <summary>
        /// Progress is reported on this worker, so it must have WorkerReportsProgress enabled, or
        /// ReportProgress throws InvalidOperationException.
        /// </summary>
        private BackgroundWorker bgw_synk;
        /// <summary>
        /// Opened by the constructor and kept open until CloseStream is called; nothing else in
        /// this class closes it.
        /// </summary>
        private StreamWriter logfile;

        public MatrikkelSynk(BackgroundWorker bgw_synk_in)
        {
            // This StreamWriter constructor overwrites any existing matrikkelsynk.sql in the temp
            // folder, so each sync run starts a fresh log.
            logfile = new StreamWriter(Path.Combine(cStartData.JTTempPath, "matrikkelsynk.sql"));
            bgw_synk = bgw_synk_in;
        }

        public void CloseStream()
        {
            if (logfile != null)
            {
                logfile.Close();
            }
        }

        private void WriteLog(string s_message)
        {
            if (logfile != null)
            {
                logfile.WriteLine(s_message);
            }
        }

        /// <summary>
        /// The four wrappers below each log the statement, run it through the matching HelpClasses
        /// call, log the returned value and pass it back unchanged. The callers treat any result
        /// other than "OK" as a failure.
        /// </summary>
        private string RunSQLCommand(string s_upd)
        {
            WriteLog(s_upd);
            string s = HelpClasses.RunSQLCommand(s_upd);
            WriteLog(s);
            return s;
        }

        private string RunInsertCommand(string s_upd)
        {
            WriteLog(s_upd);
            string s = HelpClasses.RunInsertCommand(s_upd);
            WriteLog(s);
            return s;
        }

        private string RunUpdateCommand(string s_upd)
        {
            WriteLog(s_upd);
            string s = HelpClasses.RunUpdateCommand(s_upd);
            WriteLog(s);
            return s;
        }

        private int GetDBInt(string s_sql)
        {
            WriteLog(s_sql);
            int i = HelpClasses.GetDBInt(s_sql);
            WriteLog(i.ToString());
            return i;
        }

        /// <summary>
        /// Brings proground up to date from matrikkel_grunn. The steps must run in order: key codes
        /// are filled before the duplicate marking, which sorts by them. Duplicate marks are set
        /// before the insert and the updates, which filter on them. Any step whose result is not
        /// "OK" throws a DatabaseException. That skips all remaining steps and is only shown to the
        /// user, so the caller gets no signal that the sync stopped.
        /// </summary>
        public void SynkroniserGrunnEiendommerInsert()
        {
            string s_run = "OK";
            try
            {
                bgw_synk.ReportProgress(300);
                // Builds proground_code for staging rows that lack one as
                // kommunenr-gardsnr/bruksnr/seksjonsnr/0, with seksjonsnr passed through isyNvl
                // with 0. For example, 301, 12 and 34 with no section give "301-12/34/0/0". This
                // call goes straight to HelpClasses, so it is not written to the log file.
                s_run = HelpClasses.RunUpdateCommand("update matrikkel_grunn set proground_code = kommunenr || '-' || gardsnr || '/' || bruksnr || '/' || " + isyDBC.isyNvl("seksjonsnr", "0") +
                    " || '/0' where proground_code is null");
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                // Walks every staging row ordered by proground_code, then by largest
                // eiendomflate_m2 and oppgittareal with nulls last. Only the first row of each
                // code gets 'N', and all others get 'J'. For one code with areas 500, 300 and
                // null, the 500 row is kept as 'N'. The first flag forces the very first row to
                // 'N'. Because every row is marked, at most one row per code is left unmarked,
                // which keeps the single-row subqueries further down valid.
                string s_sql = "declare cursor matr is " +
                " select duplikat, proground_code from matrikkel_grunn order by proground_code, eiendomflate_m2 desc nulls last, oppgittareal desc nulls last for update; " +
                "key varchar2(100) := ''; first boolean := true; " +
                "Begin for c in matr loop " +
                "if c.proground_code <> key or first then update matrikkel_grunn set duplikat = 'N' where current of matr; else " +
                "update matrikkel_grunn set duplikat = 'J' where current of matr; " +
                "end if; key := c.proground_code; first := false; end loop; End; ";
                s_run = RunSQLCommand(s_sql);

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                string s_exists = "select count(*) from matrikkel_grunn where " + isyDBC.isyNvl("duplikat","'N'") + " <> 'J' and not exists (select 1 from proground where proground.proground_code = matrikkel_grunn.proground_code)";

                // The count decides whether the insert runs. It is also sent in the progress value
                // as 1000 plus the count, so 25 new grounds report 1025.
                int i_count = GetDBInt(s_exists);
                if (i_count > 0)
                {
                    bgw_synk.ReportProgress(1000 + i_count);
                    // Inserts one proground row for each unmarked staging row whose code is not
                    // yet present, taking new objid values from objid_seq and setting imatrikkel
                    // to 'J'.
                    string s_ins = "insert into proground (objid, proground_code, komm, gnr, bnr, property_area, " +
                    "stated_area, etablert, status, tinglyst_eier, " +
                    "ikke_tinglyst_eier, bygg, adr_bydelnr, bydelnavn, snr, av_tot, imatrikkel) " +
                    "(select objid_seq.nextval, proground_code, kommunenr, gardsnr, bruksnr, eiendomflate_m2, " +
                    "oppgittareal, etablert, status, tinglyst_eier, ikke_tinglyst_eier, bygg, adr_bydelnr, " +
                    "bydelnavn, seksjonsnr, av_tot, 'J' " +
                    "from matrikkel_grunn where " + isyDBC.isyNvl("duplikat","'N'") + " <> 'J' and not exists (select 1 from proground where proground.proground_code = matrikkel_grunn.proground_code))";
                    s_run = RunInsertCommand(s_ins);

                    if (s_run != "OK")
                    {
                        throw new DatabaseException(s_run);
                    }

                }

                // Template for refreshing one proground column from staging; each call below
                // replaces feltnavn_p with the proground column and feltnavn_m with the staging
                // column. The where clause compares both sides through isyNvl with 0. Only rows
                // whose value differs are rewritten, and the set subquery reads the one unmarked
                // staging row for that code.
                string s_upd = "update proground set feltnavn_p = (select feltnavn_m from matrikkel_grunn where " + isyDBC.isyNvl("matrikkel_grunn.duplikat","'N'") + " <> 'J' and proground.proground_code = matrikkel_grunn.proground_code) " +
                "where exists (select 1 from matrikkel_grunn where " + isyDBC.isyNvl("matrikkel_grunn.duplikat","'N'") + " <> 'J' and " +
                isyDBC.isyNvl("proground.feltnavn_p", "0") + " <> " + isyDBC.isyNvl("matrikkel_grunn.feltnavn_m","0") + " and proground.proground_code = matrikkel_grunn.proground_code)";
                

                // The column refreshes report 0 to 100 in steps of 10 as they run.
                bgw_synk.ReportProgress(0);
                
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "property_area").Replace("feltnavn_m", "eiendomflate_m2"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(10);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "stated_area").Replace("feltnavn_m", "oppgittareal"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(20);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "etablert").Replace("feltnavn_m", "etablert"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(30);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "status").Replace("feltnavn_m", "status"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(40);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "tinglyst_eier").Replace("feltnavn_m", "tinglyst_eier"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(50);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "ikke_tinglyst_eier").Replace("feltnavn_m", "ikke_tinglyst_eier"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(60);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bygg").Replace("feltnavn_m", "bygg"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(70);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "adr_bydelnr").Replace("feltnavn_m", "adr_bydelnr"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(80);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bydelnavn").Replace("feltnavn_m", "bydelnavn"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(90);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "av_tot").Replace("feltnavn_m", "av_tot"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(100);
                bgw_synk.ReportProgress(400);

                // The 'J' and 'N' updates together leave imatrikkel set on every proground row:
                // 'J' when the code exists anywhere in staging, duplicates included, and 'N'
                // otherwise.
                s_run = RunUpdateCommand("update proground set imatrikkel = 'J' where exists (select 1 from matrikkel_grunn where proground.proground_code = matrikkel_grunn.proground_code)");

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(500);
                s_run = RunUpdateCommand("update proground set imatrikkel = 'N' where not exists (select 1 from matrikkel_grunn where proground.proground_code = matrikkel_grunn.proground_code)");
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(550);
                // Runs after the column refreshes, so an ikke_tinglyst_eier copied from staging is
                // cleared again for rows whose status starts with 'utg'.
                s_run = RunUpdateCommand("update proground set ikke_tinglyst_eier = null where status like 'utg%'");

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                
            }


            catch (DatabaseException dbe)
            {
                // DatabaseException carries the failing result string from the helpers in
                // DatabaseMessage, which is what the user sees.
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }
  
        }

        /// <summary>
        /// Brings probld up to date from matrikkel_bygg by the same steps as the ground sync, keyed
        /// on bygningsnr. It also links buildings to ground codes. The building sync only reads
        /// matrikkel_grunn's duplikat marks and proground_code values, so run the ground sync first
        /// for those to be current. Errors stop the remaining steps and are only shown to the user.
        /// </summary>
        public void SynkroniserBygningerInsert()
        {
            string s_run = "OK";
            try
            {
                // Builds b_gateadresse for rows lacking it from b_gatenavn, a space, the house
                // number turned to text and b_bokstav. For example, "Storgata", 5 and "B" give
                // "Storgata 5B". This call is not logged.
                s_run = HelpClasses.RunUpdateCommand("update matrikkel_bygg set b_gateadresse = b_gatenavn || ' ' || " + isyDBC.isyNumberToString("b_husnr") + " || b_bokstav where b_gateadresse is null");
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                // Keeps one staging row per bygningsnr, the one with the largest b_areal_brutto
                // and then bygg_2d_flate, and marks the rest 'J', just as the ground sync does.
                string s_sql = "declare cursor matr is " +
                " select duplikat, bygningsnr from matrikkel_bygg order by bygningsnr, b_areal_brutto desc nulls last, bygg_2d_flate desc nulls last for update; " +
                "key varchar2(100) := ''; first boolean := true; " +
                "Begin for c in matr loop " +
                "if c.bygningsnr <> key or first then update matrikkel_bygg set duplikat = 'N' where current of matr; else " +
                "update matrikkel_bygg set duplikat = 'J' where current of matr; " +
                "end if; key := c.bygningsnr; first := false; end loop; End; ";
                s_run = RunSQLCommand(s_sql);

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                string s_exists = "select count(*) from matrikkel_bygg where " + isyDBC.isyNvl("duplikat","'N'") + " <> 'J' and not exists (select 1 from probld where probld.probld_code = matrikkel_bygg.bygningsnr)";


                int i_count = GetDBInt(s_exists);
                if (i_count > 0)
                {
                    // For buildings the count of new rows is reported as a negative progress
                    // value, so 25 new buildings report -25.
                    bgw_synk.ReportProgress(0-i_count);
                    string s_ins = "insert into probld (objid, probld_code, antbo, bya, " +
                    "p_rom, antalletasjer, address_1, address_2, " +
                    "probgrp_type, probld_status, vernestatus, informasjon, built_year, protown_code, imatrikkel) " +
                    "(select objid_seq.nextval, bygningsnr, antbo, b_areal_brutto, " +
                    "bygg_2d_flate, antalletasjer, b_gateadresse, b_adresse, bygningstypekode, bygningstatuskode, vernestatus, informasjon, byggeaar, e_bydel, 'J' " +
                    "from matrikkel_bygg where " + isyDBC.isyNvl("duplikat","'N'") + " <> 'J' and not exists (select 1 from probld where probld.probld_code = matrikkel_bygg.bygningsnr))";

                    s_run = RunInsertCommand(s_ins);

                    if (s_run != "OK")
                    {
                        throw new DatabaseException(s_run);
                    }

                }

                // Fills proground_code only on probld rows that have none and appear in staging.
                // It takes the smallest code among unmarked ground rows sharing the building's
                // kommunenr, gardsnr and bruksnr, so several sections on one holding yield a
                // single code. When no ground row matches, the subquery returns null and the
                // column stays empty.
                string s_ins_grunn = "update probld set proground_code = " +
                    "(select min(matrikkel_grunn.proground_code) from matrikkel_bygg inner join matrikkel_grunn " +
                    "on matrikkel_bygg.kommunenr = matrikkel_grunn.kommunenr and matrikkel_bygg.gardsnr = matrikkel_grunn.gardsnr and matrikkel_bygg.bruksnr = matrikkel_grunn.bruksnr " +
                    "where " + isyDBC.isyNvl("matrikkel_bygg.duplikat","'N'") + " <> 'J' and " + isyDBC.isyNvl("matrikkel_grunn.duplikat","'N'") + " <> 'J' and probld.probld_code = matrikkel_bygg.bygningsnr)" +
                    " where exists (select 1 from matrikkel_bygg where probld.proground_code is null and probld.probld_code = matrikkel_bygg.bygningsnr)";
                s_run = RunUpdateCommand(s_ins_grunn);
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                // Same template as the ground sync. It adds the always-true condition 112233 =
                // 112233, which some calls replace with an extra filter on the staging value;
                // calls that leave it keep the plain comparison.
                string s_upd = "update probld set feltnavn_p = (select feltnavn_m from matrikkel_bygg where  " + isyDBC.isyNvl("matrikkel_bygg.duplikat","'N'") + " <> 'J' and probld.probld_code = matrikkel_bygg.bygningsnr) " +
                "where exists (select 1 from matrikkel_bygg where " + isyDBC.isyNvl("matrikkel_bygg.duplikat","'N'") + " <> 'J' and " +
                isyDBC.isyNvl("probld.feltnavn_p","0") + " <> " + isyDBC.isyNvl("matrikkel_bygg.feltnavn_m","0") + " and probld.probld_code = matrikkel_bygg.bygningsnr and 112233 = 112233)";

                
                bgw_synk.ReportProgress(101);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "antbo").Replace("feltnavn_m", "antbo"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(110);
                // The area is copied only when b_areal_brutto, passed through isyNvl with 0, is
                // above 0, so a zero or missing staging area never overwrites bya.
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "bya").Replace("feltnavn_m", "b_areal_brutto").Replace("112233 = 112233", isyDBC.isyNvl("matrikkel_bygg.b_areal_brutto","0") + " > 0"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(120);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "p_rom").Replace("feltnavn_m", "bygg_2d_flate"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(130);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "antalletasjer").Replace("feltnavn_m", "antalletasjer"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(140);
                // The address columns, building status and protown_code are copied only when the
                // staging value is not null, so an empty staging field leaves the existing value
                // in place.
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "address_1").Replace("feltnavn_m", "b_gateadresse").Replace("112233 = 112233", "matrikkel_bygg.b_gateadresse is not null"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(150);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "address_2").Replace("feltnavn_m", "b_adresse").Replace("112233 = 112233", "matrikkel_bygg.b_adresse is not null"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(160);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "probgrp_type").Replace("feltnavn_m", "bygningstypekode"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(170);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "probld_status").Replace("feltnavn_m", "bygningstatuskode").Replace("112233 = 112233", "matrikkel_bygg.bygningstatuskode is not null"));
                
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }
                bgw_synk.ReportProgress(180);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "vernestatus").Replace("feltnavn_m", "vernestatus"));
                
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                bgw_synk.ReportProgress(190);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "informasjon").Replace("feltnavn_m", "informasjon"));
                
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                bgw_synk.ReportProgress(190);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "built_year").Replace("feltnavn_m", "byggeaar"));
                
                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                bgw_synk.ReportProgress(190);
                s_run = RunUpdateCommand(s_upd.Replace("feltnavn_p", "protown_code").Replace("feltnavn_m", "e_bydel").Replace("112233 = 112233", "matrikkel_bygg.e_bydel is not null"));

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                bgw_synk.ReportProgress(200);
                // Same imatrikkel flagging as for grounds: 'J' for every probld code present in
                // staging, duplicates included, and 'N' for all others.
                bgw_synk.ReportProgress(600);

                s_run = RunUpdateCommand("update probld set imatrikkel = 'J' where exists (select 1 from matrikkel_bygg where probld.probld_code = matrikkel_bygg.bygningsnr)");

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

                bgw_synk.ReportProgress(700);
                s_run = RunUpdateCommand("update probld set imatrikkel = 'N' where not exists (select 1 from matrikkel_bygg where probld.probld_code = matrikkel_bygg.bygningsnr)");

                if (s_run != "OK")
                {
                    throw new DatabaseException(s_run);
                }

            }


            catch (DatabaseException dbe)
            {
                // As in the ground sync, the failure is shown and swallowed, so the remaining
                // steps are skipped without the caller being told.
                FDVUserMessage.cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message);
            }

        }
    }
}
