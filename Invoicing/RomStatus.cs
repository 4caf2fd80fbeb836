/*
 * Recomputes the occupancy status code and the occupied-from and occupied-to dates stored on
 * probldflat and probldrom rows, using the lease periods in lealease and leasepro. UpdateOneRoom
 * does the work for a single flat or room. It reads the matching lease rows, folds them into one
 * status ("O", "R" or "V") and one date span, and writes them back; for a flat it repeats the
 * write on probldrom. UpdateFlatsAndRoomsForLealease calls it for the units tied to one lease and
 * for units whose lease rows were removed. UpdateAllFlatsAndRooms calls it for every room and then
 * every flat, optionally reporting progress to a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using FDVLib;
using System.ComponentModel;

namespace Invoicing
{
    public class RomStatus
    {
        /// <summary>
        /// Doubles single quotes so a code can sit inside the quoted literals of the built SQL;
        /// null stays null and then concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A non-null probldflat_code selects the flat path and probldrom_code is ignored;
        /// otherwise the room code filters the lease rows and the probldrom row is updated.
        /// </summary>
        public static void UpdateOneRoom(string probld_code, string probldflat_code, string probldrom_code)
        {
            string sql = "select leasepro.date_from, leasepro.date_to, lealease.rent_start_date, lealease.rent_end_date from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id "
                            + "where leasepro.probld_code = '" + EscapeSql(probld_code) + "' "
                            + (probldflat_code != null ? "and leasepro.probldflat_code = '" + EscapeSql(probldflat_code) + "'" : "and leasepro.probldrom_code = '" + EscapeSql(probldrom_code) + "'");
            // MinValue and MaxValue here mean "no date found yet", and a span still holding them
            // is written as NULL.
            DateTime firstcontractdate = DateTime.MinValue;
            DateTime lastcontractdate = DateTime.MaxValue;
            bool lastcontract_open = false;
            DataTable dt = FDVLib.HelpClasses.GetDataTable(sql);
            string strRomStatus = "";
            foreach (DataRow dr in dt.Rows)
            {
                // Lease rows without a rent start date are skipped entirely and affect neither
                // dates nor status.
                if (dr["rent_start_date"].ToString().Length > 0)
                {
                    // Each row's period is the overlap of the lease rent dates and the leasepro
                    // dates: the later of the two starts and the earlier of the two ends, with a
                    // missing end counting as open (MaxValue).
                    DateTime local_date_from = DateTime.MinValue;
                    DateTime local_date_to = DateTime.MaxValue;
                    local_date_from = Convert.ToDateTime(dr["rent_start_date"]);
                    if (dr["date_from"].ToString().Length > 0)
                    {
                        if (Convert.ToDateTime(dr["date_from"]).Date > local_date_from.Date)
                        {
                            local_date_from = Convert.ToDateTime(dr["date_from"]);
                        }
                    }

                    if (dr["rent_end_date"].ToString().Length > 0)
                    {
                        local_date_to = Convert.ToDateTime(dr["rent_end_date"]);
                    }
                    if (dr["date_to"].ToString().Length > 0)
                    {
                        if (Convert.ToDateTime(dr["date_to"]).Date < local_date_to.Date)
                        {
                            local_date_to = Convert.ToDateTime(dr["date_to"]);
                        }
                    }

                    // The first dated row seeds firstcontractdate, and the minimum check below
                    // only moves it earlier.
                    if (local_date_from.Date != DateTime.MinValue.Date && firstcontractdate.Date == DateTime.MinValue.Date)
                    {
                        firstcontractdate = local_date_from;
                    }
                    // Example: a first row ending on some day sets lastcontractdate to that day; a
                    // later open-ended row sets lastcontract_open, and the maximum check below
                    // raises lastcontractdate to MaxValue, so occupied_to_date is written as NULL.
                    if (local_date_to.Date == DateTime.MaxValue.Date)
                    {
                        lastcontract_open = true;
                    }
                    if (local_date_to.Date != DateTime.MaxValue.Date && lastcontractdate.Date == DateTime.MaxValue.Date && !lastcontract_open)
                    {
                        lastcontractdate = local_date_to;
                    }
                    if (local_date_from.Date < firstcontractdate.Date)
                    {
                        firstcontractdate = local_date_from;
                    }
                    if (local_date_to.Date > lastcontractdate.Date)
                    {
                        lastcontractdate = local_date_to;
                    }
                    // Once a row makes the unit "O" it stays occupied. "R" only comes from a later
                    // row when none has yet made it "O", and it is judged on this row's own
                    // period.
                    if (strRomStatus != "O")
                    {
                        // Dates are compared by day against today's local date: a period
                        // containing today gives "O", one starting today or later gives "R", and
                        // one wholly in the past changes nothing. Each continue only ends this
                        // row's pass, since nothing follows in the loop.
                        if (local_date_from.Date <= DateTime.Now.Date && local_date_to.Date >= DateTime.Now.Date)
                        {
                            strRomStatus = "O";
                            continue;
                        }
                        if (local_date_from.Date >= DateTime.Now.Date)
                        {
                            strRomStatus = "R";
                            continue;
                        }
                    }
                }
            }
            // No row gave a current or future period, so the unit is marked "V".
            if (strRomStatus.Length == 0)
            {
                strRomStatus = "V";
            }
            // The status only comes from the fixed set "O", "R", "V" before it goes into the
            // literal, while dates go in as parameters.
            string u = "update " + (probldflat_code != null ? "probldflat" : "probldrom")
                                    + " set proov_code = '" + strRomStatus + "'";
            // Every DateTime meets these bounds, so both placeholders are always appended, and the
            // parameters below are added in the same order, from-date first.
            if (firstcontractdate.Date >= DateTime.MinValue.Date)
            {
                u += ", occupied_from_date = ?";
            }
            if (lastcontractdate.Date <= DateTime.MaxValue.Date)
            {
                u += ", occupied_to_date = ?";
            }
            u = u
                   + " where probld_code = '" + EscapeSql(probld_code) + "' and "
                   + (probldflat_code != null ? "probldflat" : "probldrom")
                   + "_code = '" + EscapeSql(probldflat_code != null ? probldflat_code : probldrom_code) + "'";
            // The command is created before its parameters; each if/else pair below adds exactly
            // one value, either the date or DBNull when the date is still MinValue or MaxValue.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(u);
            if (firstcontractdate.Date > DateTime.MinValue.Date)
            {                
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, firstcontractdate);
            }
            else if (firstcontractdate.Date == DateTime.MinValue.Date)
            {
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, System.DBNull.Value);
            }
            if (lastcontractdate.Date < DateTime.MaxValue.Date)
            {
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, lastcontractdate);
            }
            else if (lastcontractdate.Date == DateTime.MaxValue.Date)
            {
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, System.DBNull.Value);
            }
            int aff = -1;
            // aff receives the affected row count, which is not read afterwards.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref aff);
            // Only the table name is swapped, so the where clause still filters on
            // probldflat_code, and every probldrom row carrying this flat code gets the flat's
            // status and dates. The parameters are added again because a new command has been
            // started.
            if (probldflat_code != null)
            {
                u = u.Replace("update probldflat", "update probldrom");
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(u);
                if (firstcontractdate.Date > DateTime.MinValue.Date)
                {
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, firstcontractdate);
                }
                else if (firstcontractdate.Date == DateTime.MinValue.Date)
                {
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, System.DBNull.Value);
                }
                if (lastcontractdate.Date < DateTime.MaxValue.Date)
                {
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, lastcontractdate);
                }
                else if (lastcontractdate.Date == DateTime.MaxValue.Date)
                {
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, System.DBNull.Value);
                }
                aff = -1;
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref aff);
            }
        }

        public static void UpdateFlatsAndRoomsForLealease(string s_lealease_id, Hashtable ht_del)
        {
            long lealease_id;
            // A non-numeric id leaves lealease_id at 0, and 0 is then used in both queries.
            long.TryParse(s_lealease_id, out lealease_id);
            // Only rooms that still have leasepro rows for this lease are found here.
            DataTable dt_rooms = HelpClasses.GetDataTable("select probldrom.probld_code, probldrom.probldrom_code from probldrom inner join leasepro on probldrom.probld_code = leasepro.probld_code and probldrom.probldrom_code = leasepro.probldrom_code where leasepro.lealease_id = " + lealease_id.ToString());
            foreach (DataRow dr in dt_rooms.Rows)
            {
                UpdateOneRoom(dr["probld_code"].ToString(), null, dr["probldrom_code"].ToString());
            }

            // Flats are taken only where the lease row has no room code, so a flat is updated when
            // the lease covers it as a whole.
            DataTable dt_flats = HelpClasses.GetDataTable("select probldflat.probld_code, probldflat.probldflat_code from probldflat inner join leasepro on probldflat.probld_code = leasepro.probld_code and probldflat.probldflat_code = leasepro.probldflat_code where leasepro.probldrom_code is null and leasepro.lealease_id = " + lealease_id.ToString());
            foreach (DataRow dr in dt_flats.Rows)
            {
                UpdateOneRoom(dr["probld_code"].ToString(), dr["probldflat_code"].ToString(), null);
            }
            #region some data has been deleted from db; try to update those rome|flats too
            // Units whose leasepro rows were deleted no longer join to this lease, so they arrive
            // through ht_del. Each value must be a List<string> holding building code, room code
            // and flat code in that order; a non-empty room code wins, and an entry with both
            // empty is skipped.
            if (ht_del != null
                && ht_del.Count > 0)
            {
                foreach (List<string> li in ht_del.Values)
                {
                    if (li[1].Length > 0)
                    {
                        UpdateOneRoom(li[0], null, li[1]);
                    }
                    else if (li[2].Length > 0)
                    {
                        UpdateOneRoom(li[0], li[2], null);
                    }
                }
            }

            #endregion
        }

        public static string UpdateAllFlatsAndRooms()
        {
            return UpdateAllFlatsAndRooms(null);
        }
        /// <summary>
        /// Rooms are processed before flats, and each flat's update also rewrites the rooms
        /// carrying its flat code, so those rooms end with the flat's values.
        /// </summary>
        public static string UpdateAllFlatsAndRooms(BackgroundWorker bgw)
        {
            DataTable dt_rooms = HelpClasses.GetDataTable("select probld_code, probldrom_code from probldrom");
            int total_room_count = dt_rooms.Rows.Count;
            int processed_count = 0;
            int actively_reported_perc = 1; // raportime proovi progressiga alates 1-st protsendist
            foreach (DataRow dr in dt_rooms.Rows)
            {
                UpdateOneRoom(dr["probld_code"].ToString(), null, dr["probldrom_code"].ToString());
                // The percentage uses processed_count before it is incremented, and the threshold
                // moves by at most one step per row. Example with 50 rooms: after the second room
                // 2% > 1 reports 2, after the third 4% > 2 reports 3, so the reports trail the
                // true progress.
                if (bgw != null && ((float)processed_count / (float)total_room_count) * 100 > actively_reported_perc)
                {
                    actively_reported_perc++;
                    
                    bgw.ReportProgress(actively_reported_perc);
                }

                processed_count++;
            }

            // With zero rows the loop never runs, so the percentage is never computed.
            DataTable dt_flats = HelpClasses.GetDataTable("select probld_code, probldflat_code from probldflat");
            total_room_count = dt_flats.Rows.Count;
            processed_count = 0;
            actively_reported_perc = 1; // // raportime proovi progressiga alates 1-st protsendist
            foreach (DataRow dr in dt_flats.Rows)
            {
                UpdateOneRoom(dr["probld_code"].ToString(), dr["probldflat_code"].ToString(), null);
                if (bgw != null && ((float)processed_count / (float)total_room_count) * 100 > actively_reported_perc)
                {
                    actively_reported_perc++;
                    
                    // The flat pass reports values offset by 100, so a listener sees 2 and up for
                    // rooms and 102 and up for flats.
                    bgw.ReportProgress(actively_reported_perc + 100); // process the 2-nd loop
                }

                processed_count++;
            }

            // The method always returns "OK" when it finishes; failures surface as exceptions from
            // the database calls.
            return "OK";
        }
    }
}
