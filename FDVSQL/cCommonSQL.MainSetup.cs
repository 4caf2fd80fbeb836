/*
 * Resolves identifiers and configuration for cCommonSQL by building SQL text and running it
 * through DatabaseHandler's GetDataTable and GetConfigDataSet. Each query returns the string "OK"
 * on success; any other result is turned into a DatabaseException. GetDravoRiaObjidFromText turns
 * a typed code into an objid by trying, in order: a braced objid, dotted equipment levels matched
 * against k1..k10 (also shifted by a level offset), the driftsmerk column, and finally job
 * specification or job history rows; it accepts a stage only when it yields exactly one row.
 * GetMainSetup fills the objektledetekster table of the caller's DataSet, falling back through a
 * report variant, the default screen resolution, mapped standard variants and a recursive retry.
 * The remaining methods each read a single value (a message text, a job name with optional
 * equipment path, a list field type) and swallow errors, returning the input or an empty string.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Runtime.CompilerServices;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Drawing.Drawing2D;
using FDVUserMessage;

namespace FDVSQL
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Returns the objid found for s_code, or "" when no stage matches uniquely, the code is
        /// empty, or any step throws. s_type tells which source matched: "U" for utstyr, "JS" for a
        /// job specification, "J" for job history; it stays "" on no match. b_jobs enables the
        /// last, job-based stage.
        /// </summary>
        public static string GetDravoRiaObjidFromText(DatabaseHandler conn, string s_code, bool b_jobs,out string s_type)
        {
            string s_return = "";
            s_type = "";
            string s_res = "OK";
            try
            {
                // One DataTable is reused by every query stage, and the final read relies on it
                // holding the rows of the stage that succeeded.
                DataTable dt = new DataTable();
                // An empty code skips every lookup and returns "".
                if (s_code.Length > 0)
                {
                    bool b_ok = false;
                    // Text between the first '{' and the first '}' is taken as an objid, e.g.
                    // "Pump {1234}" queries objid = '1234'. If '}' comes before '{', Substring
                    // throws and the outer catch yields "".
                    if (s_code.Contains("{") && s_code.Contains("}"))
                    {
                        int i1 = s_code.IndexOf("{");
                        int i2 = s_code.IndexOf("}");
                        string s_where = "objid = '" + s_code.Substring(i1 + 1, i2 - i1 - 1).Replace("'", "''") + "'";
                        s_res = conn.GetDataTable(dt, "select objid from utstyr where " + s_where);
                        if (s_res != "OK")
                        {
                            throw new DatabaseException(s_res);
                        }
                        // Only a single matching row counts; zero or several rows fall through to
                        // the level-based search, which still runs on the same text.
                        if (dt.Rows.Count == 1)
                        {
                            b_ok = true;
                            s_type = "U";
                        }
                    }

                    if (!b_ok)
                    {
                        // addlevel sets which kN column the first level is compared with in the
                        // second pattern. It is 1 (no shift) unless the code plan is EBL, where
                        // NoOfEquipLevels 7 gives 2, so the first level is compared with k2.
                        int addlevel = 1;
                        if (cStartData.CodePlanName == "EBL")
                            addlevel = cStartData.NoOfEquipLevels - 5; //EBL++

                        // Only the first ten slots feed the where clauses. Each starts as "." so a
                        // level the code does not supply is compared with the literal '.', the
                        // same literal passed to isyNvl for every kN column.
                        string[] s_codearray = { ".", ".", ".", ".", ".", ".", ".", ".", ".", ".", "", "0", "0", ".", "U", "N", "STD" ,"" };
                        string s_c = s_code;
                        bool b_loop = true;
                        int i_codearrayindex = 0;
                        string s_remaining = "";
                        int i_remainingindex = -1;
                        // Splits s_code on dots into levels, e.g. "10.20.30" fills slots "10",
                        // "20", "30" and leaves s_remaining "30" with i_remainingindex 2. A
                        // trailing dot, as in "10.20.", leaves slot 2 at "." and s_remaining
                        // empty.
                        while (b_loop)
                        {
                            if (s_c.Contains("."))
                            {
                                int i1 = s_c.IndexOf(".");
                                s_codearray[i_codearrayindex] = s_c.Substring(0, i1);
                                s_c = s_c.Substring(i1 + 1);
                            }
                            else
                            {
                                if (s_c.Length > 0)
                                {
                                    //last rest after dots - remaining text
                                    s_codearray[i_codearrayindex] = s_c;
                                }
                                b_loop = false;
                                s_remaining = s_c;
                                i_remainingindex = i_codearrayindex;
                            }
                            i_codearrayindex++;
                            // With ten or more dots the loop stops after ten levels and ignores
                            // the rest. s_remaining then stays "" and i_remainingindex -1, so the
                            // job stage is never entered.
                            if (i_codearrayindex > 9)
                                b_loop = false; //never more than 10 levels of equipment - prevent loop problem
                        }

                        string s_where1 = "";
                        string s_where2 = "";
                        // s_where1 compares level i with column k(i+1). s_where2 compares it with
                        // k(i+addlevel) and drops levels whose column would lie beyond k10. With
                        // addlevel 1 both clauses are identical, so the second query repeats the
                        // first.
                        for (int i = 0; i < 10; i++)
                        {
                            s_where1 = s_where1 + " and " + isyDBC.isyNvl("k" + (i + 1).ToString(), "'.'") + " = '" + s_codearray[i].ToUpper().Replace("'", "''") + "'";
                            if (i < (11 - addlevel))
                                s_where2 = s_where2 + " and " + isyDBC.isyNvl("k" + (i + addlevel).ToString(), "'.'") + " = '" + s_codearray[i].ToUpper().Replace("'", "''") + "'";
                        }
                        // Removes the leading " and " (five characters) that the loop puts before
                        // the first condition.
                        if (s_where1.Length > 5)
                            s_where1 = s_where1.Substring(5);
                        if (s_where2.Length > 5)
                            s_where2 = s_where2.Substring(5);

                        // First level stage: exact match of every level, upper-cased, against
                        // k1..k10.
                        s_res = conn.GetDataTable(dt, "select objid from utstyr where " + s_where1);
                        if (s_res != "OK")
                        {
                            throw new DatabaseException(s_res);
                        }
                        if (dt.Rows.Count == 1)
                        {
                            b_ok = true;
                            s_type = "U";
                        }
                        else
                        {
                            dt.Clear();
                            // Second level stage: the shifted pattern, which only differs from the
                            // first when addlevel is above 1.
                            s_res = conn.GetDataTable(dt, "select objid from utstyr where " + s_where2);
                            if (s_res != "OK")
                            {
                                throw new DatabaseException(s_res);
                            }
                            if (dt.Rows.Count == 1)
                            {
                                b_ok = true;
                                s_type = "U";
                            }
                            else
                            {
                                //try drift.merke - may contain parts with no codenumber
                                s_res = conn.GetDataTable(dt, "select objid from utstyr where driftsmerk = '" + s_code.Replace("'", "''") + "'");
                                if (s_res != "OK")
                                {
                                    throw new DatabaseException(s_res);
                                }
                                if (dt.Rows.Count == 1)
                                {
                                    b_ok = true;
                                    s_type = "U";
                                }
                                else
                                {
                                    //Try jobs
                                    if (b_jobs && s_remaining.Length > 0)
                                    {
                                        // The last level is split at the first '-' (or, lacking
                                        // one, the first space) into a job code and a rest; both
                                        // parts must be non-empty. E.g. "30-AB1(45)" gives s_jt
                                        // "30" and rest "AB1(45)".
                                        int i_s = s_remaining.IndexOf("-");
                                        if (i_s == -1)
                                            i_s = s_remaining.IndexOf(" ");
                                        if (i_s > 0 && s_remaining.Length > (i_s + 1))
                                        {
                                            string s_jt = s_remaining.Substring(0, i_s); //first part of code, should equal jobspec code
                                            s_remaining = s_remaining.Substring(i_s + 1);
                                            // The split-off code replaces the last level, so the
                                            // level clauses built below no longer contain the job
                                            // part.
                                            s_codearray[i_remainingindex] = s_jt.ToUpper();
                                            string s_srest = "";
                                            string s_ojo = "";
                                            // The rest splits at '(' (or, lacking one, a space)
                                            // into the job code and the order text. "AB1(45)"
                                            // gives s_srest "AB1" and s_ojo "45"; a missing ')'
                                            // keeps everything after '('.
                                            i_s = s_remaining.IndexOf("(");
                                            if (i_s == -1)
                                                i_s = s_remaining.IndexOf(" ");
                                            if (i_s > 0 && s_remaining.Length > (i_s + 1))
                                            {
                                                //Seems to include jobbordre - get it
                                                s_srest = s_remaining.Substring(0, i_s); //Job name or code
                                                s_ojo = s_remaining.Substring(i_s + 1);
                                                if (s_ojo.Contains(")"))
                                                {
                                                    s_ojo = s_ojo.Substring(0, s_ojo.IndexOf(")"));
                                                }
                                                // The order text goes through
                                                // cFunctions.ObjectIdToInt and is then placed
                                                // unquoted into the history query as jobbordre.
                                                s_ojo = cFunctions.ObjectIdToInt(s_ojo).ToString();
                                            }
                                            else
                                            {
                                                // Without '(' or a space the whole rest is the job
                                                // code and s_ojo stays "", which selects the
                                                // specification search.
                                                s_srest = s_remaining;
                                            }
                                            if (s_srest.Length > 0)
                                            {

                                                // Same two level patterns as before, but on alias u,
                                                // because utstyr is joined to the job tables on
                                                // objid.
                                                string s_where3 = "";
                                                string s_where4 = "";
                                                for (int i = 0; i < 10; i++)
                                                {
                                                    s_where3 = s_where3 + " and " + isyDBC.isyNvl("u.k" + (i + 1).ToString(), "'.'") + " = '" + s_codearray[i].ToUpper().Replace("'", "''") + "'";
                                                    if (i < (11 - addlevel))
                                                        s_where4 = s_where4 + " and " + isyDBC.isyNvl("u.k" + (i + addlevel).ToString(), "'.'") + " = '" + s_codearray[i].ToUpper().Replace("'", "''") + "'";
                                                }
                                                if (s_where3.Length > 5)
                                                    s_where3 = s_where3.Substring(5);
                                                if (s_where4.Length > 5)
                                                    s_where4 = s_where4.Substring(5);

                                                // An empty order, or one that converts to "0",
                                                // searches t29jobb_spesifikasjon by jobbspes_k. Any
                                                // other order searches t24jobb_historikk by
                                                // jobbspes_k and jobbordre. Each search tries the
                                                // direct level pattern first and the shifted one
                                                // second.
                                                dt.Clear();
                                                //Now we have 4 tests: specs or history, first found level or second found level
                                                if (s_ojo.Length == 0 || s_ojo == "0")
                                                {
                                                    //specs
                                                    s_res = conn.GetDataTable(dt, "select js.objectid as objid from utstyr u, t29jobb_spesifikasjon js where u.objid = js.objid and js.jobbspes_k = '" + s_srest.ToUpper().Replace("'", "''") + "' and " + s_where3);
                                                    if (s_res != "OK")
                                                    {
                                                        throw new DatabaseException(s_res);
                                                    }
                                                    if (dt.Rows.Count == 1)
                                                    {
                                                        b_ok = true;
                                                        s_type = "JS"; //Jobspec, not history
                                                    }
                                                    else
                                                    {
                                                        dt.Clear();
                                                        s_res = conn.GetDataTable(dt, "select js.objectid as objid from utstyr u, t29jobb_spesifikasjon js where u.objid = js.objid and js.jobbspes_k = '" + s_srest.ToUpper().Replace("'", "''") + "' and " + s_where4);
                                                        if (s_res != "OK")
                                                        {
                                                            throw new DatabaseException(s_res);
                                                        }
                                                        if (dt.Rows.Count == 1)
                                                        {
                                                            b_ok = true;
                                                            s_type = "JS"; //Jobspec, not history
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //history
                                                    s_res = conn.GetDataTable(dt, "select j.objectid as objid from utstyr u, t24jobb_historikk j where u.objid = j.objid and j.jobbspes_k = '" + s_srest.ToUpper().Replace("'", "''") + "' and j.jobbordre = " + s_ojo + " and " + s_where3);
                                                    if (s_res != "OK")
                                                    {
                                                        throw new DatabaseException(s_res);
                                                    }
                                                    if (dt.Rows.Count == 1)
                                                    {
                                                        b_ok = true;
                                                        s_type = "J";
                                                    }
                                                    else
                                                    {
                                                        dt.Clear();
                                                        s_res = conn.GetDataTable(dt, "select j.objectid as objid from utstyr u, t24jobb_historikk j where u.objid = j.objid and j.jobbspes_k = '" + s_srest.ToUpper().Replace("'", "''") + "' and j.jobbordre = " + s_ojo + " and " + s_where4);
                                                        if (s_res != "OK")
                                                        {
                                                            throw new DatabaseException(s_res);
                                                        }
                                                        if (dt.Rows.Count == 1)
                                                        {
                                                            b_ok = true;
                                                            s_type = "J";
                                                        }

                                                    }

                                                }
                                            }
                                        }
                                    }

                                }
                            }

                        }
                    }
                    // The result is read only when a stage succeeded. dt then holds that stage's
                    // single row, whose first column is objid or the job objectid aliased as
                    // objid.
                    if (b_ok)
                    {
                        if (dt.Rows.Count == 1)
                        {
                            s_return = dt.Rows[0][0].ToString();
                        }
                    }
                }
            }
            catch { }
            // Every exception, a DatabaseException from a failed query included, is swallowed by
            // the empty catch, so callers get "" both for failure and for no match.
            return s_return;
        }

        /// <summary>
        /// Returns the user message keyed "CONSUM_" plus s_opphav, e.g. key "CONSUM_X" for "X". If
        /// that lookup throws, s_opphav itself is returned.
        /// </summary>
        public static string GetSparePartConsumptionOrigin(DatabaseHandler activeconn, string s_opphav)
        {
            string s_return = s_opphav;
            try
            {
                s_return = cJTApplicationText.GetUserMessage("CONSUM_" + s_opphav);

            }
            catch
            {
                s_return = s_opphav;
            }
            return s_return;
        }

        /// <summary>
        /// Fills ds.Tables["objektledetekster"] with the MAIN, STDMAIN, STDMAIN_RO and VARMAIN
        /// field texts for a user, category, variant and screen resolution, sorted by sortering.
        /// Returns "OK" or an error message. s_outvariant receives the variant finally used, and
        /// s_scrres becomes "DEFAULT" when only the default resolution had rows.
        /// </summary>
        public static string GetMainSetup(DatabaseHandler activeconn, bool b_fromreport, ref DataSet ds, string s_userid, ref string s_scrres, string scategory, string s_invariant, out string s_outvariant)
        {
            string s_res = "OK";
            // Working copies: the variant can change through the report probe and the fallbacks,
            // and the resolution through the "DEFAULT" retries. my_invariant is written to
            // s_outvariant at the end on every path.
            string my_invariant = s_invariant;
            string my_scrres = s_scrres;
            

            try
            {
                // Categories beginning "ISYE" are read by cISYEReadConfig instead, and none of the
                // lookups below run for them. A null category skips this branch.
                if (scategory != null && scategory.StartsWith("ISYE"))
                {
                    //Entering here based on name prefix in category
                    s_res = cISYEReadConfig.GetMainSetupISYE(activeconn, ref ds, scategory, s_invariant);
                    if (s_res != "OK")
                    {
                        throw new DatabaseException(s_res);
                    }
                    s_outvariant = s_invariant; //Make sure outvariant is picked from main table, as report variant might be NOTFOUND
                }
                else
                {
                    // Report lookups, except for category J, first probe a report variant:
                    // "REPORT", or the given variant when it already starts with "REPORT". The
                    // recursive call gets b_fromreport false, so it does not probe again. When
                    // tempvar is exactly "REPORT", that call also skips the fallback to standard
                    // variants because its own s_invariant is "REPORT".
                    if (b_fromreport && scategory != "J")
                    {
                        string tempvar = s_invariant;
                        if (!s_invariant.StartsWith("REPORT"))
                        {
                            tempvar = "REPORT";
                        }
                        s_res = GetMainSetup(activeconn, false, ref ds, s_userid, ref s_scrres, scategory, tempvar, out s_outvariant);
                        if (s_res != "OK")
                        {
                            throw new DatabaseException(s_res);
                        }
                        // Keeps the report variant only when it produced rows. Otherwise the empty
                        // table stays in ds, and the original variant is looked up below.
                        if (ds.Tables["objektledetekster"] != null && ds.Tables["objektledetekster"].Rows.Count > 0)
                        {
                            //Found something - use that to continue
                            my_invariant = tempvar;
                        }

                    }
                    // Runs only when nothing is loaded yet. Rows already in ds, whether passed in
                    // or found by the report probe, are kept as they are and no query runs.
                    if (ds.Tables.Count == 0 || ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        // The user id is upper-cased, and every literal has its quotes doubled
                        // before being embedded. The same four-part filter is rebuilt for each
                        // attempt below, changing only variant and resolution.
                        string s_useridesc = s_userid.ToUpper().Replace("'", "''");
                        string s_categoryesc = (scategory ?? "").Replace("'", "''");
                        // The table read is objektledetekster followed by
                        // cStartData.KonfTableSuffix.
                        string TABLE = @"select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster" + cStartData.KonfTableSuffix;
                        string WHERE = "";
                        string ORDERBY = " order by sortering";
                        WHERE = " brukerid = '" + s_useridesc + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + s_categoryesc + "' and variant = '" + (my_invariant ?? "").Replace("'", "''") + "' and skjermopplosning = '" + (my_scrres ?? "").Replace("'", "''") + "'";
                        s_res = activeconn.GetConfigDataSet(ds, "objektledetekster", TABLE, WHERE, ORDERBY);
                        if (s_res != "OK")
                        {
                            throw new DatabaseException(s_res);
                        }
                        // Attempt order: requested variant at requested resolution, then at
                        // "DEFAULT", then a mapped variant at the requested and then the "DEFAULT"
                        // resolution, and last a recursive retry.
                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                        {
                            //try default sceen resolution
                            my_scrres = "DEFAULT";
                            s_res = "OK";
                            WHERE = " brukerid = '" + s_useridesc + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + s_categoryesc + "' and variant = '" + (my_invariant ?? "").Replace("'", "''") + "' and skjermopplosning = '" + my_scrres.Replace("'", "''") + "'";
                            s_res = activeconn.GetConfigDataSet(ds, "objektledetekster", TABLE, WHERE, ORDERBY);
                            if (s_res != "OK")
                            {
                                throw new DatabaseException(s_res);
                            }

                            if (ds.Tables["objektledetekster"].Rows.Count == 0)
                            {
                                // A lookup of exactly "REPORT" stops here, so the report probe
                                // ends empty rather than taking standard texts, and its caller
                                // keeps its own variant.
                                if (s_invariant != "REPORT")
                                {
                                    // Stays "A" unless a category J variant supplies its last
                                    // character. The last retry below appends it to "STD" or "JS".
                                    string s_jobstat = "A";
                                    // Variants containing SEARCH keep their name and are only
                                    // retried with the resolutions.
                                    if (my_invariant.IndexOf("SEARCH") == -1) //no default for SEARCH
                                    {
                                        if (scategory == "J")
                                        {
                                            // For jobs, the last character of the variant is the
                                            // job status and the rest is the base. E.g. "STDP"
                                            // gives status "P" and base "STD"; "P" is treated as
                                            // executed, so the variant becomes "STDU". An empty
                                            // variant throws here, and its message is returned.
                                            s_jobstat = my_invariant.Substring(my_invariant.Length - 1);
                                            string s_jobvarbase = my_invariant.Substring(0, my_invariant.Length - 1);
                                            if (cJob.IsExecutedStatus(s_jobstat) || s_jobstat == "P")
                                            {
                                                //Is excecuted job - change variant to U for executed jobs no matter what was requested
                                                if (my_invariant != (s_jobvarbase + "U"))
                                                {
                                                    my_invariant = s_jobvarbase + "U";
                                                }
                                            }
                                            else
                                            {
                                                //Should be A - in case invariant is not like X, set it to A
                                                if (my_invariant != (s_jobvarbase + "A"))
                                                {
                                                    my_invariant = s_jobvarbase + "A";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Any other category falls back to "STD", whatever
                                            // variant was asked for.
                                            my_invariant = "STD";
                                        }
                                    }

                                    s_res = "OK";
                                    // The mapped variant is first tried at the requested
                                    // resolution again, before "DEFAULT".
                                    my_scrres = s_scrres;
                                    WHERE = " brukerid = '" + s_useridesc + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + s_categoryesc + "' and variant = '" + (my_invariant ?? "").Replace("'", "''") + "' and skjermopplosning = '" + (my_scrres ?? "").Replace("'", "''") + "'";
                                    s_res = activeconn.GetConfigDataSet(ds, "objektledetekster", TABLE, WHERE, ORDERBY);
                                    if (s_res != "OK")
                                    {
                                        throw new DatabaseException(s_res);
                                    }
                                    
                                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                                    {
                                        //Try default screen resolution
                                        my_scrres = "DEFAULT";
                                        s_res = "OK";
                                        WHERE = " brukerid = '" + s_useridesc + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + s_categoryesc + "' and variant = '" + (my_invariant ?? "").Replace("'", "''") + "' and skjermopplosning = '" + my_scrres.Replace("'", "''") + "'";
                                        s_res = activeconn.GetConfigDataSet(ds, "objektledetekster", TABLE, WHERE, ORDERBY);
                                        if (s_res != "OK")
                                        {
                                            throw new DatabaseException(s_res);
                                        }

                                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                                        {
                                            //Last hope to have correct texts: If default user and category = jobs, use STD
                                            if (scategory == "J" && s_userid.ToUpper() == cStartData.DBOwner.ToUpper())
                                            {
                                                // Last try, only for category J and the database
                                                // owner. JS variants longer than three characters
                                                // become "JS" plus the status; all others become
                                                // "STD" plus the status. E.g. "STDP" maps to "STDU"
                                                // above and here back to "STDP", equal to the
                                                // requested variant, so no recursion follows.
                                                string s_prev_invariant = my_invariant;
                                                if (my_invariant.Substring(0, 2) == "JS" && my_invariant.Length > 3) //JS variants!!!
                                                    my_invariant = "JS" + s_jobstat;
                                                else
                                                    my_invariant = "STD" + s_jobstat;
                                                // A substitute equal to this call's variant, as given or as mapped, would repeat it.
                                                if (my_invariant != s_prev_invariant && my_invariant != s_invariant)
                                                {
                                                    // The retry passes the upper-cased user and the same
                                                    // ref resolution, so it may itself set s_scrres to
                                                    // "DEFAULT". The variant it settles on becomes this
                                                    // call's result.
                                                    s_res = GetMainSetup(activeconn, b_fromreport, ref ds, s_userid.ToUpper(), ref s_scrres, scategory, my_invariant, out s_outvariant);
                                                    if (s_res != "OK")
                                                    {
                                                        throw new DatabaseException(s_res);
                                                    }
                                                    my_invariant = s_outvariant;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            s_scrres = my_scrres;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Tells the caller that rows were found only under the default
                                // resolution. When the requested resolution matched, s_scrres is
                                // left as given.
                                s_scrres = my_scrres;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                // A DatabaseException carries the message from the failed GetConfigDataSet, the
                // ISYE reader or a recursive call. Any other exception returns its Message text.
                s_res = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_res = e.Message;
            }
            // Set on every path, overriding what the recursive calls wrote, so it reflects the
            // variant this call last used, even after an error.
            s_outvariant = my_invariant;
            return s_res;
        }

        /// <summary>
        /// Returns the navn of the t24jobb_historikk row with the given objectid. When
        /// b_includeEQpath is set, it appends " - " and the external equipment path of that row's
        /// objid. Text that does not parse as a long, no row, or a failed query gives "". The
        /// declared type is object, but a string is returned.
        /// </summary>
        public static object JobNameTekOk(DatabaseHandler activeconn, string s_job_objectid, bool b_includeEQpath)
        {
            string s_res = "OK";
            string s_return = "";
            try
            {
                long l_job_objectid;
                // Only text that parses as a long reaches the SQL, and it is embedded as a number.
                if (!long.TryParse(s_job_objectid, out l_job_objectid))
                {
                    return s_return;
                }
                string cmdText = "select navn, objid from t24jobb_historikk where objectid = " + l_job_objectid.ToString();
                DataTable dt = new DataTable();
                s_res = activeconn.GetDataTable(dt, cmdText);
                if (s_res != "OK")
                {
                    throw new DatabaseException(s_res);
                }
                // If several rows share the objectid, only the first one returned is used.
                if (dt.Rows.Count > 0)
                {
                    s_return = dt.Rows[0]["navn"].ToString();
                    if (b_includeEQpath)
                    {
                        // If the path lookup throws, the empty catch leaves s_return holding the
                        // name alone.
                        string ss = cExternalData.GetExternalEquipmentPath(dt.Rows[0]["objid"].ToString());
                        s_return = s_return + " - " + ss;
                    }
                }
            }
            catch { }
            return s_return;
        }

        /// <summary>
        /// Returns the felttype stored in listledetekster for the given list type, list name and
        /// field name, or "" when no row matches or the query fails. Null arguments are compared as
        /// empty strings.
        /// </summary>
        public static string GetGridColumnTypeFromDB(DatabaseHandler activeconn, string s_listnavn, string s_feltnavn, string s_listtype)
        {
            string s_res = "OK";
            string s_return = "";
            try
            {
                string cmdText = "select felttype from listledetekster where listtype = '" + (s_listtype ?? "").Replace("'", "''") + "' and listnavn = '" + (s_listnavn ?? "").Replace("'", "''") + "' and feltnavn = '" + (s_feltnavn ?? "").Replace("'", "''") + "'";
                DataTable dt = new DataTable();
                s_res = activeconn.GetDataTable(dt, cmdText);
                if (s_res != "OK")
                {
                    throw new DatabaseException(s_res);
                }
                // With several matching rows, the first one returned decides.
                if (dt.Rows.Count > 0)
                {
                    s_return = dt.Rows[0][0].ToString();
                }
            }
            catch { }
            return s_return;
        }

    }
}
