/*
 * Computes cleaning tasks for the rooms of one building, or of one room in it, and stores them as
 * ccromservice rows with area, minutes per service, weekly frequency and weekly and yearly hours.
 * The constructor fixes the building code and optional room filter and counts the existing rows.
 * SlettEksisterende removes rows not edited by hand, and GenererRenholdsdata rebuilds rows from
 * room data, rate tables and quality profiles, then reports counts through the public properties.
 * Rates come from FindRate with fallback to less specific keys, size bands from GetRoomSizeCode,
 * and weekly frequency from FindRoomFrequency. Both action methods return "OK" or a message text
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FDVSQL.Renhold
{
    public class Renholdsberegninger
    {
        string cur_count = "";
        string cur_counttask = "";
        /// <summary>
        /// A room filter appended to the building queries in this class. It stays empty when no
        /// room code was given, and an empty value marks a whole-building run in
        /// GenererRenholdsdata.
        /// </summary>
        string s_where = "";

        /// <summary>
        /// Stored with single quotes already doubled, so it is concatenated into SQL directly below
        /// without QuoteValue.
        /// </summary>
        string v_probld_code;
        string v_probldfloor_code;
        string v_probldrom_code;

        /// <summary>
        /// Counted per task row, not per room: a room with three updated tasks adds three.
        /// </summary>
        int i_tasksinserted;
        int i_tasksupdated;

        int tasksbefore;
        int tasksafter;

        /// <summary>
        /// Both counts are rows of ccromservice for the building and room filter, taken in the
        /// constructor and at the end of GenererRenholdsdata.
        /// </summary>
        public int ExistingRoomsBefore
        {
            get { return tasksbefore; }
        }

        public int ExistingRoomsAfter
        {
            get { return tasksafter; }
        }

        public int NumberOfUpdatedTasks
        {
            get { return i_tasksupdated; }
        }

        public int InsertedTasks
        {
            get { return i_tasksinserted; }
        }

        /// <summary>
        /// A null room code leaves s_where empty, so all rooms of the building are covered.
        /// </summary>
        public Renholdsberegninger(string in_v_probld_code, string in_v_probldfloor_code, string in_v_probldrom_code)
        {
            v_probld_code = in_v_probld_code == null ? null : in_v_probld_code.Replace("'", "''");
            v_probldfloor_code = in_v_probldfloor_code;
            v_probldrom_code = in_v_probldrom_code;

            if (v_probldrom_code != null) s_where = " and probldrom_code = '" + v_probldrom_code.Replace("'", "''") + "' ";
            // The starting count is taken here, before any delete or generate call.
            tasksbefore = FDVLib.HelpClasses.GetDBInt("select count(*) from ccromservice where probld_code = '" + v_probld_code + "'" + s_where);
        }

        /// <summary>
        /// Returns the average number of services per week. A nonzero v_avg_week_frequency is
        /// returned as is. Otherwise it is derived as the sum of the weekday counts times yearturns
        /// divided by (year_freq × 52), where yearturns is 52 for a weekly plan (else the number of
        /// distinct planned weeks), divided by year_freq. Example: a weekly plan with year_freq 1
        /// and five weekdays set to 1 gives 5 × 52 / 52 = 5. A 26-week plan with two days and
        /// year_freq 1 gives 2 × 26 / 52 = 1.
        /// </summary>
        double FindRoomFrequency(string v_mwoprocplan_code, string v_mwoweekplan_code, double v_avg_week_frequency)
        {
            double roomfreq = 0;

            try
            {
                // A null year_freq counts as 1, both in the selected value and in the divisor of
                // yearturns.
                string sc1 = "select " + FDVLib.isyDBC.isyNvl("c.year_freq", "1") + ", (case when c.weeklytask is not null and c.weeklytask = 'J' then 52 else (select count(distinct mwoweek_id) from mwoplanper where mwoprocplan_code=c.mwoprocplan_code) end) / " + FDVLib.isyDBC.isyNvl("c.year_freq", "1") + " as yearturns from mwoprocplan c where c.mwoprocplan_code = '" + QuoteValue(v_mwoprocplan_code) + "'";
                string sc2 = "select (" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_monday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_tuesday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_wednesday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_thursday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_friday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_saturday"), "0") + "+" + FDVLib.isyDBC.isyNvl(FDVLib.isyDBC.isyToNum("t_sunday"), "0") + ") from mwoweekplan where mwoweekplan_code = '" + QuoteValue(v_mwoweekplan_code) + "'";

                if (v_avg_week_frequency != 0) roomfreq = v_avg_week_frequency;
                else
                {
                    DataTable dt1 = FDVLib.HelpClasses.GetDataTable(sc1);
                    if (dt1.Rows.Count > 0)
                    {
                        // An empty cell or a year_freq of 0 leaves roomfreq at 0 and skips the
                        // week plan query.
                        double yearfreq = dt1.Rows[0][0].ToString().Length > 0 ? System.Convert.ToDouble(dt1.Rows[0][0]) : 0;
                        if (yearfreq != 0)
                        {
                            double freqpryear = dt1.Rows[0][1].ToString().Length > 0 ? System.Convert.ToDouble(dt1.Rows[0][1]) : 0;
                            DataTable dt2 = FDVLib.HelpClasses.GetDataTable(sc2);

                            if (dt2.Rows.Count > 0) roomfreq = (dt2.Rows[0][0].ToString().Length > 0 ? System.Convert.ToDouble(dt2.Rows[0][0]) : 0) * freqpryear / (yearfreq * 52);
                        }
                    }
                }
            }
            catch { }

            // Returns 0 when the plans are missing, have no weekdays set, or any step threw, since
            // the catch above swallows every exception.
            return roomfreq;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal. Null is returned
        /// as null, which string concatenation then treats as empty.
        /// </summary>
        private static string QuoteValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Deletes the ccromservice rows of the building and room filter but keeps rows whose
        /// manual_edit_flag is -1. A null flag counts as 0, so such rows are deleted. Returns "OK"
        /// or the error text.
        /// </summary>
        public string SlettEksisterende()
        {
            string status = "OK";

            try
            {
                FDVLib.HelpClasses.RunDeleteCommand("delete from ccromservice where " + FDVLib.isyDBC.isyNvl("manual_edit_flag", "0") + " <> -1 and probld_code = '" + v_probld_code + "'" + s_where);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbe)
            {
                status = dbe.DatabaseMessage;
            }
            catch (Exception exc)
            {
                status = exc.Message;
            }

            return status;
        }

        /// <summary>
        /// Returns rate rows (plans, task and standard time values) for one key combination, in a
        /// table with ccrate's columns. An empty key is not a wildcard: it matches only rows where
        /// that column is null or empty. Building rows from ccratebld come first, and a ccrate row
        /// is added only when its task code is not yet taken, so a ccratebld row overrides the
        /// ccrate rate for the same task. All arguments must be non-null because their Length is
        /// read.
        /// </summary>
        private DataTable FindRate(string astcls_code, string astclstype_code, string probldromfc_type, string ccromsize_code)
        {
            // "where 1 = 2" returns no rows but gives result ccrate's column layout, which rows
            // from both tables are copied into.
            DataTable result = FDVLib.HelpClasses.GetDataTable("select * from ccrate where 1 = 2");

            string sw = "astcls_code = '" + QuoteValue(astcls_code) + "'";

            if (astclstype_code.Length > 0)
            {
                if (sw.Length > 0) sw += " and ";
                sw += "astclstype_code = '" + QuoteValue(astclstype_code) + "'";
            }
            else
            {
                if (sw.Length > 0) sw += " and ";
                sw += "(astclstype_code is null or astclstype_code = '')";
            }

            if (probldromfc_type.Length > 0)
            {
                if (sw.Length > 0) sw += " and ";
                sw += "probldromfc_type = '" + QuoteValue(probldromfc_type) + "'";
            }
            else
            {
                if (sw.Length > 0) sw += " and ";
                sw += "(probldromfc_type is null or probldromfc_type = '')";
            }

            if (ccromsize_code.Length > 0)
            {
                if (sw.Length > 0) sw += " and ";
                sw += "ccromsize_code = '" + QuoteValue(ccromsize_code) + "'";
            }
            else
            {
                if (sw.Length > 0) sw += " and ";
                sw += "(ccromsize_code is null or ccromsize_code = '')";
            }

            List<string> tasks = new List<string>();

            DataTable tmp = FDVLib.HelpClasses.GetDataTable("select * from ccratebld where " + sw);
            if (tmp != null && tmp.Rows.Count > 0)
            {
                // Task codes within ccratebld are not checked against each other, so duplicates
                // there all land in the result.
                foreach (DataRow dr in tmp.Rows)
                {
                    tasks.Add(dr["mwotask_code"].ToString());
                    DataRow rowRes = result.NewRow();
                    rowRes["mwoprocplan_code"] = dr["mwoprocplan_code"];
                    rowRes["mwoweekplan_code"] = dr["mwoweekplan_code"];
                    rowRes["mwotask_code"] = dr["mwotask_code"];
                    rowRes["std_min_pr_service"] = dr["std_min_pr_service"];
                    rowRes["std_service_count"] = dr["std_service_count"];
                    rowRes["std_sqm_pr_hour"] = dr["std_sqm_pr_hour"];
                    result.Rows.Add(rowRes);
                }
            }
            tmp = FDVLib.HelpClasses.GetDataTable("select * from ccrate where " + sw);
            if (tmp != null && tmp.Rows.Count > 0)
            {
                foreach (DataRow dr in tmp.Rows)
                {
                    if (!tasks.Contains(dr["mwotask_code"].ToString()))
                    {
                        tasks.Add(dr["mwotask_code"].ToString());
                        DataRow rowRes = result.NewRow();
                        rowRes["mwoprocplan_code"] = dr["mwoprocplan_code"];
                        rowRes["mwoweekplan_code"] = dr["mwoweekplan_code"];
                        rowRes["mwotask_code"] = dr["mwotask_code"];
                        rowRes["std_min_pr_service"] = dr["std_min_pr_service"];
                        rowRes["std_service_count"] = dr["std_service_count"];
                        rowRes["std_sqm_pr_hour"] = dr["std_sqm_pr_hour"];
                        result.Rows.Add(rowRes);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the ccromsize code whose from_area to to_area range contains the area, both ends
        /// inclusive. It returns "" when the area is null or empty, no band matches, or the query
        /// does not return "OK". With overlapping bands, the first row returned wins.
        /// </summary>
        private string GetRoomSizeCode(object area)
        {
            if (area != null && area.ToString().Length > 0)
            {
                string ccromsize_code = "";
                DataSet dsTst = new DataSet();
                string selCmd = "select ccromsize_code from ccromsize where from_area <= ? and to_area >= ?";
                // The area is passed as bound parameters rather than concatenated, with the same
                // value given to both placeholders.
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewSelectCommand(selCmd);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("select", "from_area", "double", 0, area);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("select", "to_area", "double", 0, area);

                if (CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(dsTst, "betaparameter") == "OK" && dsTst.Tables[0].Rows.Count > 0) ccromsize_code = dsTst.Tables[0].Rows[0][0].ToString();

                // Dispose and cleanup
                dsTst.Dispose();
                dsTst = null;

                return ccromsize_code;
            }

            return "";
        }

        /// <summary>
        /// Rebuilds the cleaning rows and returns a status text. ccupdateoption_id "1" only updates
        /// existing rows, "2" also inserts rows for tasks a room lacks, and any other value writes
        /// nothing and returns an explanation. For each room it picks rate rows, lets the quality
        /// profile override the plans, computes minutes, frequency and hours, and writes into an
        /// in-memory copy of ccromservice saved at the end. A whole-building run then records a
        /// summary in ccprobldpar and returns it as the status.
        /// </summary>
        public string GenererRenholdsdata()
        {
            string status = "OK";

            try
            {
                string updslevel = FDVLib.HelpClasses.GetDBText("select ccupdateoption_id from ccprobldpar where probld_code = '" + v_probld_code + "'").ToString();

                if (updslevel == "1" || updslevel == "2")
                {
                    DataSet dsTot = new DataSet();
                    DataTable dtRng = FDVLib.HelpClasses.CreateDataTable("ccromservice");
                    dsTot.Tables.Add(dtRng);

                    // With a room filter set, this status is what the method returns on success,
                    // since only whole-building runs replace it with the summary text.
                    status = FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtRng, "select * from ccromservice where probld_code = '" + v_probld_code + "'" + s_where);

                    // Sorting by the rate keys keeps equal keys together, so the cached dtq and
                    // dtp below are reused. Size and quality profile are not in the sort, so
                    // changes there still trigger fresh lookups.
                    DataTable rom = FDVLib.HelpClasses.GetDataTable("select * from probldrom where probld_code = '" + v_probld_code + "'" + s_where + " order by astcls_code, astclstype_code, probldromfc_type");

                    string prev_astcls_code = "";
                    string prev_astclstype_code = "";
                    string prev_probldromfc_type = "";
                    string prev_ccqaprofile_code = "";

                    string prev_ccromsize_code = "";

                    DataTable dtp = null;
                    DataTable dtq = null;

                    foreach (DataRow dr in rom.Rows)
                    {
                        // A room flagged as deleted has all its rows deleted at once, including
                        // manually edited ones, and it does not update the cached previous keys.
                        if (dr["delete_flag"].ToString() == "-1") FDVLib.HelpClasses.RunDeleteCommand("delete from ccromservice where probld_code = '" + v_probld_code + "' and probldrom_code = '" + QuoteValue(dr["probldrom_code"].ToString()) + "'");
                        else
                        {
                            string astcls_code = dr["astcls_code"].ToString();
                            string astclstype_code = dr["astclstype_code"].ToString();
                            string probldromfc_type = dr["probldromfc_type"].ToString();
                            string ccqaprofile_code = dr["ccqaprofile_code"].ToString();

                            string ccromsize_code = GetRoomSizeCode(dr["nta"]);

                            // The quality-profile override is looked up again only when class,
                            // type or profile differ from the previous room.
                            if (astcls_code != prev_astcls_code || astclstype_code != prev_astclstype_code || ccqaprofile_code != prev_ccqaprofile_code)
                            {
                                if (dtq != null)
                                {
                                    dtq.Clear();
                                    dtq.Dispose();
                                    dtq = null;
                                }
                                dtq = FDVLib.HelpClasses.GetDataTable("select * from ccastclsqa where astcls_code = '" + QuoteValue(astcls_code) + "' and astclstype_code = '" + QuoteValue(astclstype_code) + "' and ccqaprofile_code = '" + QuoteValue(ccqaprofile_code) + "'");
                            }

                            if (astcls_code != prev_astcls_code || astclstype_code != prev_astclstype_code || probldromfc_type != prev_probldromfc_type || ccromsize_code != prev_ccromsize_code)
                            {
                                if (dtp != null)
                                {
                                    dtp.Clear();
                                    dtp.Dispose();
                                    dtp = null;
                                }

                                // The fallback order is: full key, then empty size, then empty
                                // size and fc type, then class alone with type, fc type and size
                                // empty. Each step requires the dropped keys to be null or empty
                                // in the rate table. When all four lookups are empty, the room
                                // gets no rows.
                                dtp = FindRate(astcls_code, astclstype_code, probldromfc_type, ccromsize_code);
                                if (dtp.Rows.Count == 0)
                                {
                                    dtp = FindRate(astcls_code, astclstype_code, probldromfc_type, "");
                                    if (dtp.Rows.Count == 0)
                                    {
                                        dtp = FindRate(astcls_code, astclstype_code, "", "");
                                        if (dtp.Rows.Count == 0) dtp = FindRate(astcls_code, "", "", "");
                                    }
                                }
                            }
                            prev_astcls_code = astcls_code;
                            prev_astclstype_code = astclstype_code;
                            prev_probldromfc_type = probldromfc_type;
                            prev_ccromsize_code = ccromsize_code;
                            prev_ccqaprofile_code = ccqaprofile_code;

                            if (dtp != null && dtp.Rows.Count > 0)
                            {
                                foreach (DataRow dr2 in dtp.Rows)
                                {
                                    string mwoprocplan_code = dr2["mwoprocplan_code"].ToString();
                                    string mwoweekplan_code = dr2["mwoweekplan_code"].ToString();

                                    bool fromqa = false;

                                    // Only the first override row is used. Each plan code is
                                    // replaced only when the override gives a non-empty value, and
                                    // fromqa then selects the message wording.
                                    if (dtq != null && dtq.Rows.Count > 0)
                                    {
                                        if (dtq.Rows[0]["mwoprocplan_code"].ToString().Length > 0)
                                        {
                                            mwoprocplan_code = dtq.Rows[0]["mwoprocplan_code"].ToString();
                                            fromqa = true;
                                        }
                                        if (dtq.Rows[0]["mwoweekplan_code"].ToString().Length > 0)
                                        {
                                            mwoweekplan_code = dtq.Rows[0]["mwoweekplan_code"].ToString();
                                            fromqa = true;
                                        }
                                    }

                                    string mwotask_code = dr2["mwotask_code"].ToString();

                                    double roomarea = dr["nta"].ToString().Length > 0 ? System.Convert.ToDouble(dr["nta"]) : 0;

                                    double mod_pct = dr["ccmod_factor_pct"].ToString().Length > 0 ? System.Convert.ToDouble(dr["ccmod_factor_pct"]) : 0;
                                    // Example: an nta of 40 with ccmod_factor_pct 50 gives a
                                    // cleaning area of 20; a factor of 0 or empty keeps nta
                                    // unchanged.
                                    if (mod_pct > 0) roomarea = (mod_pct / 100) * roomarea;

                                    double minpr = dr2["std_min_pr_service"].ToString().Length > 0 ? System.Convert.ToDouble(dr2["std_min_pr_service"]) : 0;
                                    double cntpr = dr2["std_service_count"].ToString().Length > 0 ? System.Convert.ToDouble(dr2["std_service_count"]) : 0;
                                    double normpr = dr2["std_sqm_pr_hour"].ToString().Length > 0 ? System.Convert.ToDouble(dr2["std_sqm_pr_hour"]) : 0;

                                    double adddiff_pct1 = FDVLib.HelpClasses.GetDBDouble("select " + FDVLib.isyDBC.isyNvl("add_time_pct", "0") + " from ccqaprofile where ccqaprofile_code = '" + QuoteValue(ccqaprofile_code) + "'");
                                    double adddiff_pct2 = FDVLib.HelpClasses.GetDBDouble("select " + FDVLib.isyDBC.isyNvl("add_time_pct", "0") + " from probldromfctype where probldromfc_type = '" + QuoteValue(probldromfc_type) + "'");

                                    double totmins = 0;

                                    // Example: 20 m2 at 120 m2 per hour is 10 min, and with a 10 %
                                    // profile addition and 0 % for the fc type that becomes 11
                                    // min. Adding 2 min × 3 services gives 17 min. Without a norm,
                                    // only the fixed minutes count.
                                    if (normpr != 0) totmins = (roomarea * 60 / normpr) * (1 + (adddiff_pct1 / 100) + (adddiff_pct2 / 100)) + (minpr * cntpr);
                                    else totmins = (minpr * cntpr);

                                    // A no-cleaning room still gets its rows, with 0 minutes and
                                    // therefore 0 hours.
                                    if (dr["cc_nocleaning_flag"].ToString() == "-1") totmins = 0;

                                    string msgnew = " Oppdatert: ";

                                    DataRow dt = null;

                                    // Only the first match is used, and a row with
                                    // manual_edit_flag -1 is left as it is and not counted. A row
                                    // added earlier in this run is found here too, so a second
                                    // rate row with the same task updates it and counts as
                                    // updated.
                                    DataRow[] ds = dtRng.Select("probld_code = '" + QuoteValue(dr["probld_code"].ToString()) + "' and probldrom_code = '" + QuoteValue(dr["probldrom_code"].ToString()) + "' and mwotask_code = '" + QuoteValue(mwotask_code) + "'", "");
                                    if (ds.Length > 0)
                                    {
                                        if (ds[0]["manual_edit_flag"].ToString() != "-1")
                                        {
                                            dt = ds[0];
                                            i_tasksupdated++;
                                        }
                                    }
                                    else if (updslevel == "2")
                                    {
                                        dt = dtRng.NewRow();
                                        // The row is added before its fields are set, and the
                                        // values filled below remain part of the pending new row.
                                        dtRng.Rows.Add(dt);
                                        msgnew = " Ny: ";
                                        i_tasksinserted++;
                                    }

                                    if (dt != null)
                                    {
                                        dt["pro_code"] = FDVLib.HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + QuoteValue(dr["probld_code"].ToString()) + "'").ToString();
                                        dt["probld_code"] = dr["probld_code"];
                                        dt["probldfloor_code"] = dr["probldfloor_code"];
                                        dt["probldrom_code"] = dr["probldrom_code"];
                                        dt["ccqaprofile_code"] = dr["ccqaprofile_code"];
                                        dt["mwotask_code"] = mwotask_code;
                                        dt["mwoprocplan_code"] = mwoprocplan_code;
                                        dt["mwoweekplan_code"] = mwoweekplan_code;

                                        dt["area"] = roomarea;

                                        // Passing 0 forces the frequency to be derived from the
                                        // plans. Example: 17 min at 5 times a week gives 85 / 60 ≈
                                        // 1.42 hours per week, and 52 times that, about 73.7 hours
                                        // per year.
                                        double avg_week_frequency = FindRoomFrequency(mwoprocplan_code, mwoweekplan_code, 0);
                                        dt["avg_week_frequency"] = avg_week_frequency;

                                        dt["cleaning_time_min"] = totmins;
                                        dt["avg_week_cls_time_hrs"] = (totmins * avg_week_frequency / 60);
                                        dt["avg_year_cls_time_hrs"] = (52 * totmins * avg_week_frequency / 60);

                                        // Stored on the row, this text spells out every input and
                                        // result of the calculation along with the user name and
                                        // the current date and time.
                                        string bcmsg = "Beregningsmetode " + updslevel + msgnew + v_probld_code + " - " + dr["probldrom_code"].ToString() + " - " + mwotask_code + ".";
                                        bcmsg += FDVLib.cStartData.JTUser + " den " + System.DateTime.Now.ToShortDateString() + " - " + System.DateTime.Now.ToShortTimeString();
                                        bcmsg += " Renholdsareal = " + roomarea.ToString() + " m2, ";
                                        bcmsg += " min. pr. oppgave = " + minpr.ToString() + " min, ";
                                        bcmsg += " repetisjoner pr. oppgave = " + cntpr.ToString() + " stk, ";
                                        bcmsg += " normtall = " + normpr.ToString() + " m2/time, ";
                                        bcmsg += " => Rengjøringstid = " + totmins.ToString() + " min, ";
                                        bcmsg += " Kvalitetsprofil = " + (ccqaprofile_code.Length > 0 ? ccqaprofile_code : "Udefinert") + ", ";
                                        if (fromqa) bcmsg += " Frekvens og ukeplan (basert på kvalitetsprofil) = " + mwoprocplan_code + " - " + mwoweekplan_code + ", ";
                                        else bcmsg += " Frekvens og ukeplan (fra normtall) = " + mwoprocplan_code + " - " + mwoweekplan_code + ", ";
                                        bcmsg += " Gj.snittlig ukefrekvens = " + avg_week_frequency.ToString() + " ganger/uke, ";
                                        bcmsg += " Renholdstid uke = " + dt["avg_week_cls_time_hrs"].ToString() + " timer/uke, ";
                                        bcmsg += " Renholdstid år (52 uker) = " + dt["avg_year_cls_time_hrs"].ToString() + " timer/år, ";
                                        dt["message_txt"] = bcmsg;
                                    }
                                }
                            }
                        }
                    }

                    // Changes to dtRng reach the database only through these two calls, while the
                    // deletes for flagged rooms above have already run.
                    FDVLib.HelpClasses.InsertIntoTable(dsTot, "ccromservice");
                    FDVLib.HelpClasses.UpdateTable(dsTot, "ccromservice");

                    // The building summary is written only when no room filter is set, since it
                    // sums every row of the building.
                    if (s_where.Length == 0)
                    {
                        // Creates the ccprobldpar row for the building when it is missing, so the
                        // update below has a row to change.
                        FDVLib.HelpClasses.RunInsertCommand("INSERT INTO ccprobldpar (probld_code) SELECT '" + v_probld_code + "' FROM dual WHERE '" + v_probld_code + "' NOT IN (select probld_code from ccprobldpar)");

                        string wh_per_week = FDVLib.cStartData.GetJTParameter("WorkingHoursPrWeek");
                        string we_per_year = FDVLib.cStartData.GetJTParameter("WorkingWeeksPrYear");

                        // Example: 37.5 hours per week over 45 weeks gives 1687.5 working hours a
                        // year, so a yearly cleaning sum of 3375 hours is 2.00 full-year
                        // equivalents, shown with two decimals.
                        double dwh_per_week = FDVLib.Extensions.ConvertStringIndependentlyToDouble(wh_per_week);
                        double dwe_per_year = FDVLib.Extensions.ConvertStringIndependentlyToDouble(we_per_year);

                        double wh_per_year = dwh_per_week * dwe_per_year;

                        string ristatus = "";

                        // A missing or zero parameter makes the product 0, and the status then
                        // names the settings that must be defined instead of dividing.
                        if (wh_per_year != 0)
                        {
                            double avg_year_cls_time_hrs_sum = FDVLib.HelpClasses.GetDBDouble("select sum(avg_year_cls_time_hrs) from ccromservice where probld_code = '" + v_probld_code + "'");
                            ristatus = "Beregnet renholdsbehov er " + (avg_year_cls_time_hrs_sum / wh_per_year).ToString("n2") + " årsverk for bygningen. Renholdsdata for " + i_tasksupdated.ToString() + " rom ble oppdatert, og det ble opprettet nye renholdsdata for " + i_tasksinserted.ToString() + " rom";
                        }
                        else ristatus = "Arbeidsuker per år eller timer i normal arbeidsuke er ikke definert i systemoppsettet. Dette må defineres for å få beregnet årsverk for bygningen";

                        FDVLib.HelpClasses.RunUpdateCommand("UPDATE ccprobldpar SET romservice_updated_date = sysdate, update_message = '" + ristatus + "' WHERE probld_code = '" + v_probld_code + "'");

                        status = ristatus;
                    }
                }
                else status = "Opsjon for oppdatering av renholdsdata for bygningen er ikke satt - kan ikke generere renholdsdata";

                // Recounted after either branch of the option check, so ExistingRoomsAfter also
                // reflects the deletes for flagged rooms and any inserts.
                tasksafter = FDVLib.HelpClasses.GetDBInt("select count(*) from ccromservice where probld_code = '" + v_probld_code + "'" + s_where);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbe)
            {
                status = dbe.DatabaseMessage;
            }
            catch (Exception exc)
            {
                status = exc.Message;
            }

            return status;
        }
    }
}
