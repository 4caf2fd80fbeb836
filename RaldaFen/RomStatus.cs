/*
 * Recomputes the occupancy status code and the occupied-from and occupied-to dates of rooms and
 * flats from their lease lines, and writes them back to the probldrom and probldflat tables.
 * UpdateOneRoom does the work for one unit. It reads the unit's lease lines joined with their
 * contracts, merges their periods, picks a status code and runs a parameterised update; for a flat
 * it repeats that update on the flat's rooms. The other public methods only choose which units to
 * refresh, either one contract plus its removed units or every unit. They call UpdateOneRoom for
 * rooms before flats, so a flat's result overwrites what its rooms got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Data;
using CommonLibraries;
using System.ComponentModel;
using System.Collections;
using FDVUserMessage;

namespace RaldaFen
{
    public class RomStatus
    {
        /// <summary>
        /// Obnoviť stav jednej izby alebo bytu.
        /// Ak je prítomný parameter <paramref name="probldflat_code"/> , aktialis je byt.
        /// Ak nie , aktualisuje sa podla <paramref name="probldrom_code"/>.
        /// </summary>
        /// <param name="probld_code">Kod domu.</param>
        /// <param name="probldflat_code">Kod bytu.</param>
        /// <param name="probldrom_code">Kod izby.</param>
        public static void UpdateOneRoom(string probld_code, string probldflat_code, string probldrom_code)
        {
            // When probldflat_code is non-null, lines are matched by flat code and probldrom_code
            // is ignored. Otherwise they are matched by room code, and a null room code becomes an
            // empty string through SqlText.
            string sqlproov = "select leasepro.date_from, leasepro.date_to, lealease.rent_start_date, lealease.rent_end_date "
                + "from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id "
                + "where leasepro.probld_code = '" + SqlText(probld_code) + "' "
                + (probldflat_code != null ? "and leasepro.probldflat_code = '" + SqlText(probldflat_code) + "'" : "and leasepro.probldrom_code = '" + SqlText(probldrom_code) + "'");

            // date_from and date_to hold the merged span over all lines; MinValue and MaxValue
            // mean not yet set or open, and are written as NULL.
            DateTime date_from = DateTime.MinValue;
            DateTime date_to = DateTime.MaxValue;
            // Set once any line has no end. After that no finite end can replace date_to, so a
            // single open-ended line keeps occupied_to_date NULL.
            bool date_to_open = false;

            DataTable dtr = HelpClasses.GetDataTable(sqlproov);
            string szProovCode = "";
            foreach (DataRow r in dtr.Rows)
            {
                // vyberieme z dalho najkratsi a najdlhsi datum

                // k dispozicii je projektovy datum zacatku nájmu?
                //  tento datum potom e porovnava s datumom zaciatku a konca nájmu izby
                if (r["rent_start_date"].ToString().Length > 0)
                {
                    // dlhodoby ma oba udaje , kratkodoby ma len rent_start_date
                    DateTime dt_rent_start = DateTime.MinValue;
                    DateTime dt_rent_end = DateTime.MaxValue;

                    // The effective period of a line runs from the later of the contract start and
                    // the line's date_from to the earlier of the contract end and the line's
                    // date_to. For example, a contract from day 1 to day 30 with a line from day 5
                    // to day 20 gives day 5 to day 20. Lines whose contract has no rent_start_date
                    // are skipped entirely.
                    dt_rent_start = Convert.ToDateTime(r["rent_start_date"]);
                    if (r["date_from"].ToString().Length > 0)
                    {
                        if (Convert.ToDateTime(r["date_from"]).Date > dt_rent_start.Date)
                        {
                            dt_rent_start = Convert.ToDateTime(r["date_from"]);
                        }
                    }
                    if (r["rent_end_date"].ToString().Length > 0)
                    {
                        dt_rent_end = Convert.ToDateTime(r["rent_end_date"]);
                    }
                    if (r["date_to"].ToString().Length > 0)
                    {
                        if (Convert.ToDateTime(r["date_to"]).Date < dt_rent_end.Date)
                        {
                            dt_rent_end = Convert.ToDateTime(r["date_to"]);
                        }
                    }

                    // The first dated line seeds date_from, and the comparison further down then
                    // lowers it to the earliest start of any later line.
                    if (dt_rent_start.Date != DateTime.MinValue.Date)
                    {
                        if (date_from.Date == DateTime.MinValue.Date)
                        {
                            date_from = dt_rent_start;
                        }
                    }
                    if (dt_rent_end.Date == DateTime.MaxValue.Date)
                    {
                        date_to_open = true;
                    }
                    if (dt_rent_end.Date != DateTime.MaxValue.Date)
                    {
                        // The first finite end seeds date_to only while no open-ended line has
                        // been seen. The comparison below raises it to the latest end, and an open
                        // end (MaxValue) beats any finite one. For example, ends on day 20 and day
                        // 40 give day 40, while day 20 plus an open line gives NULL.
                        if (date_to.Date == DateTime.MaxValue.Date && !date_to_open)
                        {
                            date_to = dt_rent_end;
                        }
                    }

                    if (dt_rent_start.Date < date_from.Date)
                    {
                        date_from = dt_rent_start;
                    }
                    if (dt_rent_end.Date > date_to.Date)
                    {
                        date_to = dt_rent_end;
                    }

                    // Once "O" is set it is never changed; the check uses this row's own period,
                    // not the merged span.
                    if (szProovCode != "O")
                    {
                        // A line whose own period covers today sets "O", and no later line can
                        // change it. A line starting after today sets "R" unless "O" is already
                        // set. A line that ended before today changes nothing.
                        if (dt_rent_start.Date <= DateTime.Now.Date)
                        {
                            if (dt_rent_end.Date >= DateTime.Now.Date)
                            {
                                szProovCode = "O";
                                continue;
                            }
                        }
                        if (dt_rent_start.Date >= DateTime.Now.Date)
                        {
                            szProovCode = "R"; // rezervovana
                        }
                    }
                }
            }

            // With no lines that have a contract start, or only lines that ended before today, the
            // code stays empty and becomes "V".
            if (szProovCode.Length == 0)
            {
                szProovCode = "V";
            }

            // The table and key column follow the same flat-or-room choice as the query. Both
            // dates are bound as positional parameters, in the order from, then to.
            string sqlup = "update "
                + (probldflat_code != null ? "probldflat" : "probldrom")
                + " set proov_code = '" + szProovCode + "'";
            if (date_from.Date >= DateTime.MinValue.Date)
            {
                sqlup += ", occupied_from_date = ?";
            }
            if (date_to.Date <= DateTime.MaxValue.Date)
            {
                sqlup += ", occupied_to_date = ?";
            }
            sqlup += " where probld_code = '" + SqlText(probld_code) + "' and "
                    + (probldflat_code != null ? "probldflat" : "probldrom")
                    + "_code = '" + SqlText(probldflat_code != null ? probldflat_code : probldrom_code) + "'";

            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlup);
            // A date still at MinValue or MaxValue is bound as DBNull, so an unknown start or open
            // end clears the stored date instead of writing an extreme value.
            if (date_from.Date > DateTime.MinValue.Date)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, date_from);
            }
            else if (date_from.Date == DateTime.MinValue.Date)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, DBNull.Value);
            }
            if (date_to.Date < DateTime.MaxValue.Date)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, date_to);
            }
            else if (date_to.Date == DateTime.MaxValue.Date)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, DBNull.Value);
            }
            int i_affec = -1;
            // i_affec receives the affected row count from the handler; the count is not checked
            // here.
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref i_affec);

            // For a flat only the table name is swapped. The same status and dates therefore go to
            // every probldrom row whose probld_code and probldflat_code match the flat. The
            // parameters must be added again for the new command.
            if (probldflat_code != null)
            {
                sqlup = sqlup.Replace("update probldflat", "update probldrom");
                ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlup);
                if (date_from.Date > DateTime.MinValue.Date)
                {
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, date_from);
                }
                else if (date_from.Date == DateTime.MinValue.Date)
                {
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_from_date", "date", 70, DBNull.Value);
                }
                if (date_to.Date < DateTime.MaxValue.Date)
                {
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, date_to);
                }
                else if (date_to.Date == DateTime.MaxValue.Date)
                {
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "occupied_to_date", "date", 70, DBNull.Value);
                }
                i_affec = -1;
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref i_affec);
            }
        }
	
        /// <summary>
        /// Obnov stav vsetkych izieb a bytov na nejakej zmluve a na izbach, ktore boli z danej zmluvy vymazane.	
        /// <param name="s_lealease_id">ID zmluvy, na ktorej doslo k zmene izieb alebo bytov.</param>
        /// <param name="ht_del">Zoznam izieb, ktore boli vymazane zo zmluvy.</param>
        /// </summary>
        public static void UpdateFlatsAndRoomsForLealease(string s_lealease_id, Hashtable ht_del)
        {
            // Rooms are found through this contract's lease lines that carry a room code.
            // SqlNumber turns a non-numeric id into null, which matches no rows.
            DataTable dtrooms = HelpClasses.GetDataTable("select probldrom.probld_code, probldrom.probldrom_code from probldrom "
                + " inner join leasepro on probldrom.probld_code = leasepro.probld_code "
                + " and probldrom.probldrom_code = leasepro.probldrom_code "
                + " where leasepro.lealease_id = " + SqlNumber(s_lealease_id));

            // update the rooms - stav vsetkych priradenych izieb
            foreach (DataRow r in dtrooms.Rows)
            {
                UpdateOneRoom(r["probld_code"].ToString(), null, r["probldrom_code"].ToString());
            }

            // Only whole-flat lines (no room code) are picked. Because flats run after rooms, a
            // flat's status then overwrites its rooms through the second update in UpdateOneRoom.
            DataTable dtflats = HelpClasses.GetDataTable("select probldflat.probld_code, probldflat.probldflat_code from probldflat "
                + " inner join leasepro on probldflat.probld_code = leasepro.probld_code "
                + " and probldflat.probldflat_code = leasepro.probldflat_code "
                + " where leasepro.probldrom_code is null and leasepro.lealease_id = " + SqlNumber(s_lealease_id));

            // update the flats - stav vsetkych priradenych bytov
            foreach (DataRow r in dtflats.Rows)
            {
                UpdateOneRoom(r["probld_code"].ToString(), r["probldflat_code"].ToString(), null);
            }

            // kedze na zmluve boli vymazane nejake izby, je nutne prerataź aj tieto
            if (ht_del != null && ht_del.Count > 0)
            {
                // Each value must be a List<string> holding building code, room code and flat code
                // in that order. A room code takes precedence, and an entry with both codes empty
                // is skipped. A value of another type throws InvalidCastException.
                foreach (List<string> vv in ht_del.Values)
                {
                    if (vv[1].Length > 0)
                    {
                        UpdateOneRoom(vv[0], null, vv[1]);
                    }
                    else if (vv[2].Length > 0)
                    {
                        UpdateOneRoom(vv[0], vv[2], null);
                    }
                }
            }
        }

        /// <summary>
        /// Update the status of all rooms and flats in the database.
        /// </summary>
        public static string UpdateAllFlatsAndRooms()
        {
            // Runs the full refresh without progress reporting.
            return UpdateAllFlatsAndRooms(null);
        }

        /// <summary>
        /// Update the status of all rooms and flats in the database. In addition, update the status of the background worker that can run such a method.
        /// </summary>
        /// <param name="bgw"> The background worker that runs the process.</param>
        public static string UpdateAllFlatsAndRooms(BackgroundWorker bgw)
        {
            // Every room and then every flat is refreshed with one UpdateOneRoom call each, so
            // flat results overwrite the room rows of each flat.
            DataTable dtrooms = HelpClasses.GetDataTable("select probld_code, probldrom_code from probldrom");
            // update the rooms - stav vsetkych priradenych izieb
            int i_maxrows = dtrooms.Rows.Count;
            int i_currow = 0;
            int i_percent = 1;
            foreach (DataRow r in dtrooms.Rows)
            {
                UpdateOneRoom(r["probld_code"].ToString(), null, r["probldrom_code"].ToString());
                // i_percent rises by at most one per row, and only when the done share passes it.
                // For example, with 200 rooms the fourth row (1.5%) reports 2. With fewer than 100
                // rows the reported value lags the real share. An empty table skips the loop, so
                // the division never runs with zero rows.
                if (bgw != null && (((float)i_currow / (float)i_maxrows) * (float)100) > i_percent)
                {
                    i_percent++;
                    bgw.ReportProgress(i_percent + 0);
                }
                i_currow++;
            }
            DataTable dtflats = HelpClasses.GetDataTable("select probld_code, probldflat_code from probldflat");
            // update the flats - stav vsetkych priradenych bytov
            i_maxrows = dtflats.Rows.Count;
            i_currow = 0;
            i_percent = 1;
            foreach (DataRow r in dtflats.Rows)
            {
                UpdateOneRoom(r["probld_code"].ToString(), r["probldflat_code"].ToString(), null);
                if (bgw != null && (((float)i_currow / (float)i_maxrows) * (float)100) > i_percent)
                {
                    i_percent++;
                    // Flat progress is sent as 102 and above, while room progress stays at 100 or
                    // below, so a receiver can tell the two phases apart.
                    bgw.ReportProgress(i_percent + 100); // plus sto ostatne progress bary preskocia 
                }
                i_currow++;
            }
            // The result is the same whatever the updates did, so it carries no information about
            // their outcome.
            return "OK";
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; null becomes
            // an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            long l_id;
            // Only values that parse as a long are passed through, normalised by ToString.
            // Anything else, including null, becomes the SQL keyword null.
            return long.TryParse(value, out l_id) ? l_id.ToString() : "null";
        }
    }
}
