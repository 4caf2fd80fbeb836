/*
 * Computes invoiceable lease area and invoiceable day counts from DataRow lease records. Area
 * comes from the row's own area columns or from a database lookup by property, building, floor,
 * flat, zone, room, land or ground code. That area is then raised by a common-area percentage,
 * which is taken from the row or estimated. The estimate either calls a database package function
 * or, when the static flag is false, sums room areas per floor, building, property and complex
 * over one connection and adds the level percentages. Day counts clip the area row's period to the
 * addition row's period, then count every month as 30 days. Code values enter the SQL text through
 * EscapeSql.
 */
using System;
using System.Data;

namespace FDVLib
{
    public class InvoiceCalculations
    {
        /// <summary>
        /// Chooses between the leacodes_util package functions and the in-code queries in
        /// FindLeaseProArea and EstimateCommonAreaPercentage; while true, the in-code branches are
        /// bypassed.
        /// </summary>
        private static bool useDbPackeageForEstimation = true;


        /// <summary>
        /// Returns the lease area plus its common-area share. For example, an area of 200 with
        /// common_pct 10 gives 200 * 1.10 = 220.
        /// </summary>
        public static double GetInvoiceableAreaForLeaseObject(DataRow leaseObjectRow)
        {
            double beforeAdjustment = GetLeaseAreaForLeaseObject(leaseObjectRow);

            // Returning early skips GetCommonAreaPercentage and any database estimate it could
            // trigger, since the scaled result of a zero area is 0 anyway.
            if (beforeAdjustment == 0) return 0;

            return AdjustRentalAreaForCommonAreas(leaseObjectRow, beforeAdjustment);
        }

        /// <summary>
        /// Takes the first source that both exists and parses: area, then proobject_area, then a
        /// lookup by codes. A DBNull or non-numeric value fails TryParse and falls through to the
        /// next source, so an empty area is looked up rather than treated as 0.
        /// </summary>
        private static double GetLeaseAreaForLeaseObject(DataRow leaseObjectRow)
        {
            double returnValue = 0;

            if (leaseObjectRow.Table.Columns.Contains("area"))
                if (double.TryParse(leaseObjectRow["area"].ToString(), out returnValue))
                    return returnValue;

            if (leaseObjectRow.Table.Columns.Contains("proobject_area"))
                if (double.TryParse(leaseObjectRow["proobject_area"].ToString(), out returnValue))
                    return returnValue;

            returnValue = FindLeaseProArea(leaseObjectRow);

            return returnValue;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. A'B becomes
        /// A''B. A null gives an empty string, and DBNull gives its ToString, which is also empty.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Looks up the area of the most specific object the row names. In the package branch all
        /// eight code columns must exist, or the DataRow indexer throws ArgumentException. Empty
        /// codes are passed as empty literals.
        /// </summary>
        public static double FindLeaseProArea(DataRow leaseObjectRow)
        {
            double returnValue = 0;

            if (useDbPackeageForEstimation)
            {
                // The codes are passed by position in the order pro, building, floor, flat, zone,
                // room, land, ground, so this order has to match the parameter list of
                // leacodes_util.get_leaseobject_area.
                returnValue = HelpClasses.GetDBDouble(string.Format("select leacodes_util.get_leaseobject_area('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}') from dual", EscapeSql(leaseObjectRow["pro_code"]), EscapeSql(leaseObjectRow["probld_code"]), EscapeSql(leaseObjectRow["probldfloor_code"]), EscapeSql(leaseObjectRow["probldflat_code"]), EscapeSql(leaseObjectRow["probldzone_code"]), EscapeSql(leaseObjectRow["probldrom_code"]), EscapeSql(leaseObjectRow["proland_code"]), EscapeSql(leaseObjectRow["proground_code"])));
            }
            else
            {
                // A building code takes precedence over land, ground and property codes. Within a
                // building the room is checked first, then flat, zone and floor, and only then the
                // whole building, so the most specific filled code decides the query.
                if (leaseObjectRow["probld_code"].ToString().Length > 0) //Building room, flat, zone, floor or building
                {
                    if (leaseObjectRow["probldrom_code"].ToString().Length > 0)
                    {
                        // The room area is read straight from bta with no second isyNvl
                        // expression, unlike the flat, zone, floor and building queries. Only rows
                        // whose isyNvl(delete_flag, 0) expression equals 0 are read.
                        returnValue = HelpClasses.GetDBDouble(string.Format("select bta from probldrom where {0} = 0 and probld_code = '{1}' and probldrom_code = '{2}'", isyDBC.isyNvl("delete_flag", "0"), EscapeSql(leaseObjectRow["probld_code"]), EscapeSql(leaseObjectRow["probldrom_code"])));
                    }
                    else if (leaseObjectRow["probldflat_code"].ToString().Length > 0)
                    {
                        // Flat, zone, floor and building queries pass bta together with a
                        // get_acc_bta_for_* call to isyNvl, and filter on isyNvl of delete_flag
                        // equal to 0.
                        returnValue = HelpClasses.GetDBDouble(string.Format("select {0} from probldflat where {1} = 0 and probld_code = '{2}' and probldflat_code = '{3}'", isyDBC.isyNvl("bta", "get_acc_bta_for_flat(probld_code, probldflat_code)"), isyDBC.isyNvl("delete_flag", "0"), EscapeSql(leaseObjectRow["probld_code"]), EscapeSql(leaseObjectRow["probldflat_code"])));
                    }
                    else if (leaseObjectRow["probldzone_code"].ToString().Length > 0)
                    {
                        returnValue = HelpClasses.GetDBDouble(string.Format("select {0} from probldzone where {1} = 0 and probld_code = '{2}' and probldzone_code = '{3}'", isyDBC.isyNvl("bta", "get_acc_bta_for_zone(probld_code, probldzone_code)"), isyDBC.isyNvl("delete_flag", "0"), EscapeSql(leaseObjectRow["probld_code"]), EscapeSql(leaseObjectRow["probldzone_code"])));
                    }
                    else if (leaseObjectRow["probldfloor_code"].ToString().Length > 0)
                    {
                        returnValue = HelpClasses.GetDBDouble(
                            string.Format("select {0} from probldfloor where {1} = 0 and probld_code = '{2}' and probldfloor_code = '{3}'",

                                isyDBC.isyNvl("bta", "get_acc_bta_for_floor(probld_code, probldfloor_code)"),
                                isyDBC.isyNvl("delete_flag", "0"),
                                EscapeSql(leaseObjectRow["probld_code"]),
                                EscapeSql(leaseObjectRow["probldfloor_code"])));
                    }
                    else
                    {
                        returnValue = HelpClasses.GetDBDouble(string.Format("select {0} from probld where {1} = 0 and probld_code = '{2}'", isyDBC.isyNvl("bta", "get_acc_bta_for_building(probld_code)"), isyDBC.isyNvl("delete_flag", "0"), EscapeSql(leaseObjectRow["probld_code"])));
                    }
                }
                else if (leaseObjectRow["proland_code"].ToString().Length > 0) // Land
                {
                    // Land and ground areas are read without any delete_flag condition, unlike the
                    // building-level tables.
                    returnValue = HelpClasses.GetDBDouble(string.Format("select area from proland where proland_code = '{0}'", EscapeSql(leaseObjectRow["proland_code"])));
                }
                else if (leaseObjectRow["proground_code"].ToString().Length > 0) // Ground
                {
                    returnValue = HelpClasses.GetDBDouble(string.Format("select area from proground where proground_code = '{0}'", EscapeSql(leaseObjectRow["proground_code"])));
                }
                else if (leaseObjectRow["pro_code"].ToString().Length > 0) // Property completely
                {
                    // Reached only when the building, land and ground codes are all empty; if
                    // pro_code is empty too, the result stays 0.
                    returnValue = HelpClasses.GetDBDouble(string.Format("select {0} from pro where {1} = 0 and pro.pro_code = '{2}'", isyDBC.isyNvl("bta", "get_acc_bta_for_property(pro_code)"), isyDBC.isyNvl("delete_flag", "0"), EscapeSql(leaseObjectRow["pro_code"])));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Scales the area by 1 + pct/100. For example, 150 with 20 gives 180, with 0 it stays 150,
        /// and with -10 it drops to 135.
        /// </summary>
        public static double AdjustRentalAreaForCommonAreas(DataRow rec_area, double originalArea)
        {
            double returnValue = originalArea;

            double percentage = GetCommonAreaPercentage(rec_area);

            returnValue = originalArea * (1 + percentage / 100);

            return returnValue;
        }

        /// <summary>
        /// The row must have a common_pct column, because it is read without a Contains check.
        /// Non-empty text that fails to parse yields 0 and does not fall back to an estimate.
        /// </summary>
        public static double GetCommonAreaPercentage(DataRow dataRow)
        {
            double percentage = 0;

            // Only an empty or DBNull common_pct moves on. If estimated_common_pct exists but is
            // empty, TryParse leaves 0 and no estimate runs; the database estimate is used only
            // when that column is missing.
            if (dataRow["common_pct"].ToString().Length > 0)
            {
                double.TryParse(dataRow["common_pct"].ToString(), out percentage);
            }
            else
                if (dataRow.Table.Columns.Contains("estimated_common_pct"))
                    double.TryParse(dataRow["estimated_common_pct"].ToString(), out percentage);
                else
                    percentage = EstimateCommonAreaPercentage(dataRow);

            return percentage;
        }

        /// <summary>
        /// With the package flag set, the row needs all four columns pro_code, probld_code,
        /// probldfloor_code and probldrom_code, or the result is 0 without any query. Otherwise a
        /// missing column becomes an empty code for the in-code overload.
        /// </summary>
        public static double EstimateCommonAreaPercentage(DataRow dr)
        {
            //Udregner fordeling af faelles arealer

            if (useDbPackeageForEstimation)
            {
                if (dr.Table.Columns.Contains("pro_code") && dr.Table.Columns.Contains("probld_code") && dr.Table.Columns.Contains("probldfloor_code") && dr.Table.Columns.Contains("probldrom_code"))
                    return HelpClasses.GetDBDouble(string.Format("select leacodes_util.estimate_common_area_pct('{0}', '{1}', '{2}', '{3}') from dual", EscapeSql(dr["pro_code"]), EscapeSql(dr["probld_code"]), EscapeSql(dr["probldfloor_code"]), EscapeSql(dr["probldrom_code"])));
                else
                    return 0;
                
            }

            string iv_pro_code = "";
            string iv_probld_code = "";
            string iv_probldfloor_code = "";
            string iv_probldrom_code = "";
            // ALL runs the floor, building, property and complex levels, and PCT makes each level
            // add a percentage rather than an area.
            string iv_what = "ALL";
            string iv_pctarea = "PCT";
            int iv_leaadd_id = 0;

            if (dr.Table.Columns.Contains("pro_code"))
            {
                iv_pro_code = dr["pro_code"].ToString();
            }
            if (dr.Table.Columns.Contains("probld_code"))
            {
                iv_probld_code = dr["probld_code"].ToString();
            }
            if (dr.Table.Columns.Contains("probldfloor_code"))
            {
                iv_probldfloor_code = dr["probldfloor_code"].ToString();
            }
            if (dr.Table.Columns.Contains("probldrom_code"))
            {
                iv_probldrom_code = dr["probldrom_code"].ToString();
            }

            return EstimateCommonAreaPercentage(iv_pro_code, iv_probld_code, iv_probldfloor_code, iv_probldrom_code, iv_what, iv_pctarea, iv_leaadd_id);

        }

        /// <summary>
        /// Opens one database handler for all queries; the using block disposes it on every exit,
        /// including the early return. Each level runs only when its codes are present, and its
        /// result is added to the running total.
        /// </summary>
        private static double EstimateCommonAreaPercentage(string v_pro_code, string v_probld_code, string v_probldfloor_code, string v_probldrom_code, string v_what, string v_pctarea, int v_leaadd_id)
        {
            // Funktionen udregner den procentvise fordeling af 'faelles arealer' på forskellige niveauer (CBLD, CFLR, CPRO eller ALL)
            double iv_common_area_amount = 0;
            double iv_common_area_pct = 0;

            // The escaped copies go into SQL literals. The raw values are kept for the length
            // checks and for GetRoomZones, which escapes them itself.
            string sql_pro_code = EscapeSql(v_pro_code);
            string sql_probld_code = EscapeSql(v_probld_code);
            string sql_probldfloor_code = EscapeSql(v_probldfloor_code);
            string sql_probldrom_code = EscapeSql(v_probldrom_code);

            using (var connection = HelpClasses.CreateNewDatabaseHandler())
            {
                // Both stay empty when no building or room code is given; an empty roomZones
                // selects the no-zone queries below.
                string roomtype_code = "";
                string roomZones = "";

                if (v_probld_code.Length > 0 && v_probldrom_code.Length > 0)
                {
                    // Reads the room's astareatype_code wrapped in isyNvl with 'RENTA' as the
                    // second argument. ToString then turns the result into the code compared
                    // below.
                    string strSql = "select " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") +
                                    " from probldrom where probldrom.probld_code = '" + sql_probld_code + "' and " + "probldrom.probldrom_code = '" + sql_probldrom_code + "'";
                    roomtype_code = HelpClasses.GetDBText(connection, strSql).ToString();
                    // Builds the OR list of the room's zone codes, used inside the zone-filtered
                    // queries.
                    roomZones = GetRoomZones(connection, v_probld_code, v_probldrom_code);
                }

                // Only RENTA and RCTEN rooms get a percentage. With no room code, roomtype_code
                // stays empty, so PCT mode returns 0 here before any level is summed.
                if (roomtype_code != "RENTA" && roomtype_code != "RCTEN" && v_pctarea == "PCT")
                {
                    return 0;
                }

                // Contains lets one v_what string pick several levels; for example, CFLR,CBLD runs
                // both the floor and building blocks. The floor level also needs room, building
                // and floor codes.
                if (v_what == "ALL" || v_what.Contains("CFLR"))
                {
                    // Faelles areal i etagen
                    if (v_probldrom_code.Length > 0 && v_probld_code.Length > 0 && v_probldfloor_code.Length > 0)
                    {
                        double iv_common_subArea = 0;
                        double iv_common_fullArea = 0;
                        double iv_curr_pct = 0;

                        // The common area is the summed nta of non-deleted CFLR rooms on this
                        // floor. The leasable area is the summed nta of rooms on the same floor
                        // whose isyNvl type expression is RENTA or RCTEN.
                        string strSqlCommonNoZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                              " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0 and probldrom.astareatype_code = 'CFLR'" +
                                              " and probldrom.probld_code = '" + sql_probld_code + "' and probldrom.probldfloor_code = '" + sql_probldfloor_code + "'" +
                                              " and not exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code)";

                        // The WithZone queries keep only rooms that share at least one zone with
                        // the leased room. The NoZone queries keep only rooms with no proromzone
                        // row at all.
                        string strSqlCommonWithZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                              " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0 and probldrom.astareatype_code = 'CFLR'" +
                                              " and probldrom.probld_code = '" + sql_probld_code + "' and probldrom.probldfloor_code = '" + sql_probldfloor_code + "'" +
                                              " and exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code and (" + roomZones + "))";

                        string strSqlLeasableNoZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                                " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") +
                                                " = 'RCTEN') and probldrom.probld_code = '" + sql_probld_code + "' and probldrom.probldfloor_code = '" + sql_probldfloor_code + "'" +
                                                " and not exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code)";

                        string strSqlLeasableWithZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                                " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") +
                                                " = 'RCTEN') and probldrom.probld_code = '" + sql_probld_code + "' and probldrom.probldfloor_code = '" + sql_probldfloor_code + "'" +
                                                " and exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code and (" + roomZones + "))";

                        // A zoned room is compared only with rooms in its zones, and an unzoned
                        // room only with unzoned rooms, so the two sets never mix.
                        if (roomZones.Length == 0)
                        {
                            iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommonNoZone);
                            iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasableNoZone);
                        }
                        else
                        {
                            iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommonWithZone);
                            iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasableWithZone);
                        }

                        // The division is skipped when no leasable area is found, so the level
                        // stays 0 instead of becoming Infinity or NaN. For example, 50 common over
                        // 1000 leasable gives 5.
                        if (iv_common_fullArea != 0)
                        {
                            iv_curr_pct = (iv_common_subArea / iv_common_fullArea) * 100;
                        }

                        // PCT adds the level percentage. CAREA adds the common area, and any other
                        // mode adds the leasable area, both to iv_common_area_amount.
                        if (v_pctarea == "PCT")
                        {
                            iv_common_area_pct += iv_curr_pct;
                        }
                        else if (v_pctarea == "CAREA")
                        {
                            iv_common_area_amount += iv_common_subArea;
                        }
                        else
                        {
                            iv_common_area_amount += iv_common_fullArea;
                        }

                    }
                }

                //***********************************************************************************************************************
                //
                // BYGNINGSNIVEAU:
                //
                //***********************************************************************************************************************
                if (v_what == "ALL" || v_what.Contains("CBLD"))
                {
                    // Faelles areal i bygningen
                    if (v_probldfloor_code.Length > 0 && v_probld_code.Length > 0)
                    {
                        double iv_common_subArea = 0;
                        double iv_common_fullArea = 0;
                        double iv_curr_pct = 0;

                        // Building sums ignore the floor code and cover every room of the
                        // building; the floor code only has to be non-empty for this level to run.
                        string strSqlCommonNoZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                                " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0 and probldrom.astareatype_code = 'CBLD'" +
                                                " and probldrom.probld_code = '" + sql_probld_code + "'" +
                                                " and not exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code)";

                        string strSqlCommonWithZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                                " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0 and probldrom.astareatype_code = 'CBLD'" +
                                                " and probldrom.probld_code = '" + sql_probld_code + "'" +
                                                " and exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code and (" + roomZones + "))";

                        string strSqlLeasableNoZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                                " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") +
                                                " = 'RCTEN') and probldrom.probld_code = '" + sql_probld_code + "'" +
                                                " and not exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code)";

                        string strSqlLeasableWithZone = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                                " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") +
                                                " = 'RCTEN') and probldrom.probld_code = '" + sql_probld_code + "'" +
                                                " and exists (select 1 from proromzone where probld_code = probldrom.probld_code and probldrom_code = probldrom.probldrom_code and (" + roomZones + "))";

                        // Same zone rule as the floor level: zoned rooms are compared with rooms
                        // in their zones, unzoned rooms with unzoned rooms.
                        if (roomZones.Length == 0)
                        {
                            iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommonNoZone);
                            iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasableNoZone);
                        }
                        else
                        {
                            iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommonWithZone);
                            iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasableWithZone);
                        }

                        if (iv_common_fullArea != 0)
                        {
                            iv_curr_pct = (iv_common_subArea / iv_common_fullArea) * 100;
                        }

                        if (v_pctarea == "PCT")
                        {
                            iv_common_area_pct += iv_curr_pct;
                        }
                        else if (v_pctarea == "CAREA")
                        {
                            iv_common_area_amount += iv_common_subArea;
                        }
                        else
                        {
                            iv_common_area_amount += iv_common_fullArea;
                        }

                    }
                }

                //***********************************************************************************************************************
                //
                // EJENDOMSNIVEAU:
                //
                //**********************************************************************************************************************
                if (v_what == "ALL" || v_what.Contains("CPRO"))
                {
                    // Faelles areal i ejendommen
                    if (v_probld_code.Length > 0 && v_pro_code.Length > 0)
                    {
                        double iv_common_subArea = 0;
                        double iv_common_fullArea = 0;
                        double iv_curr_pct = 0;

                        // Property sums join probld to probldrom and cover every building whose
                        // pro_code matches, with no zone filter. The building code only has to be
                        // non-empty.
                        string strSqlCommon = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                              " from probld, probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0 and probldrom.astareatype_code = 'CPRO'" +
                                              " and probld.probld_code = probldrom.probld_code and probld.pro_code = '" + sql_pro_code + "'";

                        string strSqlLeasable = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") +
                                              " from probld, probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                              " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " +
                                              isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " = 'RCTEN')" +
                                              " and probld.probld_code = probldrom.probld_code" +
                                              " and probld.pro_code = '" + sql_pro_code + "'";

                        iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommon);
                        iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasable);

                        if (iv_common_fullArea != 0)
                        {
                            iv_curr_pct = (iv_common_subArea / iv_common_fullArea) * 100;
                        }

                        if (v_pctarea == "PCT")
                        {
                            iv_common_area_pct += iv_curr_pct;
                        }
                        else if (v_pctarea == "CAREA")
                        {
                            iv_common_area_amount += iv_common_subArea;
                        }
                        else
                        {
                            iv_common_area_amount += iv_common_fullArea;
                        }

                    }
                }

                //***********************************************************************************************************************
                //
                // SAMLET EJENDOMSOMRAADE:
                //**********************************************************************************************************************
                if (v_what == "ALL" || v_what.Contains("CCOMP"))
                {
                    // Angiver faelles areal i det samlede ejendomsomraade
                    if (v_pro_code.Length > 0)
                    {
                        double iv_common_subArea = 0;
                        double iv_common_fullArea = 0;
                        double iv_curr_pct = 0;

                        // These queries carry no property or building condition, so they sum CCOMP
                        // and leasable rooms across every non-deleted row in probldrom. pro_code
                        // only has to be non-empty.
                        string strSqlCommon = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                              " and probldrom.astareatype_code = 'CCOMP'";

                        string strSqlLeasable = "select " + isyDBC.isyNvl("sum(probldrom.nta)", "0") + " from probldrom where " + isyDBC.isyNvl("probldrom.delete_flag", "0") + " = 0" +
                                              " and (" + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " ='RENTA' or " + isyDBC.isyNvl("probldrom.astareatype_code", "'RENTA'") + " = 'RCTEN')";

                        iv_common_subArea = HelpClasses.GetDBDouble(connection, strSqlCommon);
                        iv_common_fullArea = HelpClasses.GetDBDouble(connection, strSqlLeasable);

                        if (iv_common_fullArea != 0)
                        {
                            iv_curr_pct = (iv_common_subArea / iv_common_fullArea) * 100;
                        }

                        if (v_pctarea == "PCT")
                        {
                            iv_common_area_pct += iv_curr_pct;
                        }
                        else if (v_pctarea == "CAREA")
                        {
                            iv_common_area_amount += iv_common_subArea;
                        }
                        else
                        {
                            iv_common_area_amount += iv_common_fullArea;
                        }
                    }
                }

                // In PCT mode this is the sum of the level percentages, e.g. floor 5 + building 3
                // + property 2 + complex 1 = 11.
                return iv_common_area_pct;
            }    
        }


        /// <summary>
        /// Builds a condition such as probldzone_code = 'Z1' or probldzone_code = 'Z2' from the
        /// room's distinct zones, escaping each code. A room with no zones gives an empty string.
        /// The text sits inside the proromzone subquery, so probldzone_code there refers to
        /// proromzone's column.
        /// </summary>
        private static string GetRoomZones(CommonLibraries.DatabaseManager.DatabaseHandler connection, string v_probld_code, string v_probldrom_code)
        {
            string zones = "";
            string strSql1 = "select distinct(proromzone.probldzone_code)" +
                             " from proromzone where proromzone.probld_code = '" + EscapeSql(v_probld_code) + "'" +
                             "and proromzone.probldrom_code = '" + EscapeSql(v_probldrom_code) + "'";
            DataTable dt = null;
            dt = HelpClasses.GetDataTable(connection, strSql1);

            foreach (DataRow dr2 in dt?.Rows)
            {
                zones = zones + " or probldzone_code = '" + EscapeSql(dr2[0]) + "'";
            }

            // Every appended term starts with the four characters " or ", so cutting four leaves a
            // valid first term; an empty list stays empty.
            if (zones.Length > 4) zones = zones.Substring(4);

            return zones;
        }

        /// <summary>
        /// Days are counted on the overlap of the area row and the addition row; a null area date
        /// takes the addition row's date, a null addition end date takes the area row's end date, and
        /// any other null addition date becomes DateTime.MinValue.
        /// </summary>
        public static int GetInvoiceableDaysInPeriod(DataRow areaRow, DataRow additionSubtractionRow)
        {
            // When both date_to values are null, the end becomes DateTime.MinValue. The count is
            // then 0 unless the start is MinValue as well.
            DateTime lst_date_to = additionSubtractionRow["date_to"] == System.DBNull.Value ? (areaRow["date_to"] == System.DBNull.Value ? new DateTime() : System.Convert.ToDateTime(areaRow["date_to"])) : System.Convert.ToDateTime(additionSubtractionRow["date_to"]);
            DateTime lst_date_from = additionSubtractionRow["date_from"] == System.DBNull.Value ? new DateTime() : System.Convert.ToDateTime(additionSubtractionRow["date_from"]);
            DateTime rec_date_to = areaRow["date_to"] != System.DBNull.Value ? System.Convert.ToDateTime(areaRow["date_to"]) : lst_date_to;
            DateTime rec_date_from = areaRow["date_from"] != System.DBNull.Value ? System.Convert.ToDateTime(areaRow["date_from"]) : lst_date_from;

            // Arguments go end before start, area row first and addition row second, matching the
            // private overload's parameter order.
            return GetInvoiceableDaysInPeriod(rec_date_to, rec_date_from, lst_date_to, lst_date_from);
        }

        /// <summary>
        /// Clips to the overlap, taking the earlier end and the later start. For example, an area
        /// from the 1st to the 31st and an addition from the 10th to the 20th of the same month
        /// give the 10th to the 20th.
        /// </summary>
        private static int GetInvoiceableDaysInPeriod(DateTime rentalObjectDateTo, DateTime rentalObjectDateFrom, DateTime addSubDateTo, DateTime addSubDateFrom)
        {
            DateTime detailDateTo = rentalObjectDateTo < addSubDateTo ? rentalObjectDateTo : addSubDateTo;
            DateTime detailDateFrom = rentalObjectDateFrom < addSubDateFrom ? addSubDateFrom : rentalObjectDateFrom;

            return GetInvoiceableDaysInPeriod(detailDateTo, detailDateFrom);
        }

        /// <summary>
        /// Counts every month as 30 days. Each whole month between the dates counts 30, a start day
        /// d removes d - 1, and the end day adds its day number, or 30 when it is the last day of
        /// its month. From the 16th of one month to the last day of the next gives 30 * 1 - 15 + 30
        /// = 45, and the same day twice gives 1.
        /// </summary>
        public static int GetInvoiceableDaysInPeriod(DateTime detailDateTo, DateTime detailDateFrom)
        {
            // An end before the start, as when the two periods do not overlap, counts 0 days.
            if (detailDateFrom > detailDateTo)
                return 0;

            int fromDays = detailDateFrom.Day - 1;
            int toDays = detailDateTo.Day;
            int toDaysUnadjusted = detailDateTo.Day;
            // The first of the month plus one month minus one day is that month's last day, so a
            // February 28th end in a non-leap year counts as day 30. An end date in December of
            // year 9999 makes AddMonths throw ArgumentOutOfRangeException.
            DateTime toDateEndOfMonth = new DateTime(detailDateTo.Year, detailDateTo.Month, 1);
            toDateEndOfMonth = toDateEndOfMonth.AddMonths(1);
            toDateEndOfMonth = toDateEndOfMonth.AddDays(-1);
            if (toDaysUnadjusted == toDateEndOfMonth.Day) // endOfMonth
                toDays = 30;

            // The year difference is folded into months: from the 1st of December to the 31st of
            // the following January is 1 month, so 30 - 0 + 30 = 60.
            return (30 * ((detailDateTo.Year - detailDateFrom.Year) * 12 + detailDateTo.Month - detailDateFrom.Month)) - fromDays + toDays;
        }
    }
}
