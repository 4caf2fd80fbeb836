/*
 * Loads, edits and saves one building record (the probld table) together with its linked ground
 * properties, window and room cleaning figures and, for one customer, per-floor drawing flags; it
 * also offers static search, delete and image helpers for buildings. The constructor calls
 * AddToDataSet to add extra tables and computed columns to ds_object, then swaps in its own probld
 * query whose computed columns those extras hold. GetData loads through the base class, then fills
 * ground links and drawing rows and remembers the building status. Save writes grounds, cleaning
 * figures and drawings before base.Save, then sends a mail if the status changed since the last
 * load or save. The customer ID checks for "5337" and "3503" decide which extra columns, tables
 * and query variants are in play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using FDVLib;
using FDVUserMessage;
using System.Windows.Forms;
using System.Net.Mail;
using CommonLibraries.DatabaseManager;
using FDVSQL.Renhold;
using Invoicing;

namespace FDVSQL.Objektklasser
{
    /// <summary>
    /// Building object on top of cISYObject; ds_object holds all its tables and ht_tables holds the
    /// table definitions the base class loads from.
    /// </summary>
    public class Bygning : cISYObject
    {
        /// <summary>
        /// Reads the code from the first probld row, so it throws until that table holds at least
        /// one row; Save, SaveBuildingDrawingData and UpdateCleaningData all depend on this.
        /// </summary>
        public string ProBldCode => ds_object.Tables["probld"].Rows[0]["probld_code"].ToString();

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Every hand-built SQL string in this class passes its text values through here before
            // putting them between quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Recomputes the window cleaning area for each new or edited row in ccwindow; Save calls
        /// it just before base.Save so the stored value matches the inputs.
        /// </summary>
        private void UpdateWindowCleaning()
        {
            // The ccwindow table may be missing from ds_object, in which case there is nothing to
            // compute.
            if (!ds_object.Tables.Contains("ccwindow"))
            {
                return;
            }

            // Each row is checked on its own; rows the user did not touch keep the area they were
            // loaded with.
            foreach (DataRow dr in ds_object.Tables["ccwindow"].Rows)
            {
                // Deleted rows are skipped because reading a deleted row's current values throws;
                // unchanged rows need no recomputation.
                if (dr.RowState == DataRowState.Unchanged || dr.RowState == DataRowState.Deleted) continue;
                // Nullable reads so that an empty cell becomes null instead of failing the cast.
                var width = dr.Field<double?>("winwidth");
                var height = dr.Field<double?>("winheight");
                var count = dr.Field<double?>("wincount");
                var sides = dr.Field<double?>("winsides");
                // Area is width × height × count × sides, e.g. 1.2 × 1.5 × 4 × 2 = 14.4. If any
                // input is null the lifted product is null, boxing it gives null and the ?? turns
                // that into DBNull.Value for the column.
                dr["show_win_clean_area"] = (object)(width * height * count * sides) ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Recomputes weekly and yearly cleaning hours for room service rows; Save calls it just
        /// before base.Save.
        /// </summary>
        private void CalculateCleaningForRooms()
        {
            // Without a ccromservice table nothing is computed.
            if (!ds_object.Tables.Contains("ccromservice"))
            {
                return;
            }

            // Only modified rows whose manual_edit_flag is -1 are recomputed; added, unchanged and
            // other-flag rows keep what they hold.
            foreach (var row in ds_object.Tables["ccromservice"].AsEnumerable().Where(row => row.RowState == DataRowState.Modified && row.Field<double?>("manual_edit_flag") == -1))
            {
                // Minutes per cleaning and average cleanings per week feed both results; a null in
                // either makes both results null through lifted arithmetic.
                var minutes = row.Field<double?>("cleaning_time_min");
                var frequency = row.Field<double?>("avg_week_frequency");

                // Weekly hours = frequency × minutes / 60, e.g. 2 cleanings of 30 minutes gives 60
                // / 60 = 1 hour.
                row["avg_week_cls_time_hrs"] = (frequency * minutes) / 60;
                // Yearly hours count 52 weeks, so the same 2 × 30 minutes gives 52 × 2 × 30 / 60 =
                // 52 hours.
                row["avg_year_cls_time_hrs"] = (52 * frequency * minutes) / 60;
            }
        }
        /// <summary>
        /// Adds the tables and columns that the queries in this class fill but the base layout
        /// lacks. The constructor runs it before the table definitions change, and the column names
        /// here must match the aliases in those queries and the names added to l_dsp_felter.
        /// </summary>
        private void AddToDataSet()
        {
            // proground and probldproground are created as new tables here; probldproground then
            // gets the proground columns that GetProGrounds returns through its join.
            ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("proground"));
            ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("probldproground"));
            // ssid holds the composed cadastral identifier built in the GetProGrounds SQL.
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("ssid", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("komm", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("gnr", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("bnr", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("snr", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("fnr", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("name", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("area", typeof(double)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("purchase_cost", typeof(double)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("date_acquired", typeof(DateTime)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("repurchase_cost", typeof(double)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("market_value", typeof(double)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("market_val_date", typeof(DateTime)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("market_val_by", typeof(string)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("book_value", typeof(double)));
            ds_object.Tables["probldproground"].Columns.Add(new DataColumn("book_date", typeof(DateTime)));

            // Links each ground row to its building by probld_code. By default ADO.NET adds a
            // unique constraint on probld.probld_code and a foreign key constraint on the child
            // column with this relation, so a ground row's probld_code must exist in probld or be
            // empty.
            ds_object.Relations.Add(new DataRelation("probld_probldproground", ds_object.Tables["probld"].Columns["probld_code"], ds_object.Tables["probldproground"].Columns["probld_code"]));

            // Computed probld columns: ka is bta - nta, and the acc_ columns hold values from the
            // get_acc_*_for_building database functions, as selected in the constructor's query.
            ds_object.Tables["probld"].Columns.Add(new DataColumn("ka", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_p_rom", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_s_rom", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_ka", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("acc_bra", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("drawings_acc_bta", typeof(double)));
            ds_object.Tables["probld"].Columns.Add(new DataColumn("drawings_number_floors", typeof(string)));

            // The matrikkel columns exist only when CustomerID is not "5337", matching the query
            // variant in the constructor that joins building_matrikkel.
            if (cStartData.CustomerID != "5337")
            {
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bygnings_nr", typeof(int)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("tatt_i_bruk_dato", typeof(DateTime)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("igangsatt_dato", typeof(DateTime)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("antall_etasjer", typeof(int)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("antall_boliger", typeof(int)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bra_til_bolig", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bra_til_annet", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bra_totalt", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bta_til_bolig", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bta_til_annet", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bta_totalt", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bya_matrikkel", typeof(double)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bygnings_status_kode", typeof(string)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("bygnings_type_kode", typeof(string)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("har_kulturminne", typeof(string)));
                ds_object.Tables["probld"].Columns.Add(new DataColumn("created_date_matrikkel", typeof(DateTime)));
            }

            // Floor, flat, room and zone tables get computed columns of the same kind; the
            // constructor adds the same names to their display field lists.
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("ka", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("bra", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_ka", typeof(double)));

            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("ka", typeof(double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("bra", typeof(double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_ka", typeof(double)));

            ds_object.Tables["probldrom"].Columns.Add(new DataColumn("ka", typeof(double)));

            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("ka", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("bra", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_ka", typeof(double)));
            // The building_drawing table exists only for CustomerID "3503"; GetBuildingDrawingData
            // and SaveBuildingDrawingData return at once when it is absent.
            if (cStartData.CustomerID == "3503")
            {
                ds_object.Tables.Add(FDVLib.HelpClasses.CreateDataTable("building_drawing"));
                ds_object.Tables["building_drawing"].Columns.Add(new DataColumn("description", typeof(string)));
                ds_object.Tables["building_drawing"].Columns.Add(new DataColumn("bta", typeof(double)));
            }
        }

        /// <summary>
        /// Runs HelpClasses.DeleteFromTable on the building-to-ground link table as the first step
        /// of Save.
        /// </summary>
        private void DeleteProGrounds()
        {
            // The list names the proground-side columns that AddToDataSet put on probldproground;
            // InsertIntoTable in Save gets the same list and both must change together.
            HelpClasses.DeleteFromTable(ds_object, "probldproground", "probldproground", null, new List<string> { "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "purchase_cost", "date_acquired", "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", "book_date" });
        }

        /// <summary>
        /// Saves the building and its related data in a fixed order and returns "OK" or an error
        /// text rather than throwing. Any step that returns a non-OK string ends the save at that
        /// point, and the message is returned.
        /// </summary>
        public override string Save()
        {
            string s_retvalue = "OK";

            try
            {
                // Link rows are handled first, before the ground records and before the links are
                // written again in InsertIntoTable further down.
                DeleteProGrounds();

                DataTable dt_proGrounds = ds_object.Tables["probldproground"];
                // Ground records are updated and then new ones saved through GrunnEiendom, both on
                // the same probldproground table; a non-OK text becomes a DatabaseException so the
                // catch below returns it.
                s_retvalue = GrunnEiendom.UpdateProGrounds(dt_proGrounds);
                if (s_retvalue != "OK")
                {
                    throw new DatabaseException(s_retvalue);
                }

                s_retvalue = GrunnEiendom.SaveNewProGrounds(dt_proGrounds);
                if (s_retvalue != "OK")
                {
                    throw new DatabaseException(s_retvalue);
                }

                // New link rows may lack a building code; filling in ProBldCode lets them satisfy
                // the probld relation before the links are inserted.
                foreach (DataRow dr in dt_proGrounds.Rows)
                {
                    // ToString on DBNull gives "", so both empty and null codes are filled in.
                    if (dr["probld_code"].ToString().Length == 0)
                    {
                        dr["probld_code"] = ProBldCode;
                    }
                }

                // Cleaning figures are computed before base.Save so the values it writes are
                // current.
                UpdateWindowCleaning();
                CalculateCleaningForRooms();
                HelpClasses.InsertIntoTable(ds_object, "probldproground", "probldproground", null, new List<string> { "ssid", "komm", "gnr", "bnr", "snr", "fnr", "name", "area", "purchase_cost", "date_acquired", "repurchase_cost", "market_value", "market_val_date", "market_val_by", "book_value", "book_date" });
                // SaveBuildingDrawingData shows its own errors and does not throw, so a drawing
                // failure does not stop base.Save from running.
                SaveBuildingDrawingData();

                // The base save writes the object's tables; only its result decides whether the
                // status check below runs.
                s_retvalue = base.Save();

                // The status mail is sent only after a successful save and only when a probld row
                // exists to read.
                if (s_retvalue == "OK" && ds_object.Tables["probld"] != null && ds_object.Tables["probld"].Rows.Count > 0)
                {
                    var probldStatus = ds_object.Tables["probld"].Rows[0]["probld_status"].ToString();
                    // prevBuildingStatusCode holds the status from the last GetData or status
                    // change; e.g. loaded as "A", saved as "B" gives one mail and stores "B", so a
                    // second save with "B" sends none.
                    if (probldStatus != prevBuildingStatusCode)
                    {
                        SendStatusChangedEmail();
                        prevBuildingStatusCode = probldStatus;
                    }
                }

                return s_retvalue;
            }
            catch (DatabaseException ex)
            {
                // Database errors return their database message; any other exception returns its
                // plain message.
                return ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Status code seen at the last load or mail; it starts as "", so a save before any GetData
        /// compares against an empty code.
        /// </summary>
        private string prevBuildingStatusCode = "";

        /// <summary>
        /// Loads the building through the base class, then the ground links and drawing rows, and
        /// records the status for the change check in Save.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            // Must run first: the later steps and the status read below use the probld row it
            // loads.
            base.GetData(s_nodecode);

            // Ground links are read for the same node code that was used to load the building.
            GetProGrounds(s_nodecode);
            GetBuildingDrawingData(s_nodecode);

            // Throws if base.GetData produced no probld row, because Rows[0] does not exist then.
            prevBuildingStatusCode = ds_object.Tables["probld"].Rows[0]["probld_status"].ToString();
        }

        /// <summary>
        /// Fills probldproground with the building's ground links joined to their proground
        /// details; errors are shown to the user, not returned.
        /// </summary>
        public void GetProGrounds(string probld_code)
        {
            string ret = "OK";

            try
            {
                // ssid joins komm, gnr, bnr, fnr and snr with '/' and leaves out null parts, e.g.
                // komm 0301, gnr 12, bnr 34, fnr null and snr 2 give 0301/12/34/2; note fnr comes
                // before snr.
                ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object,
                                                                "probldproground",
                                                                "select probldproground.probld_code as probld_code, " +
                                                                "probldproground.proground_code as proground_code, " +
                                                                "case when komm is null then  '' else komm end || " +
                                                                "case when gnr is null then '' else  '/' || gnr end || " +
                                                                "case when bnr is null then '' else '/' || bnr end || " +
                                                                "case when fnr is null then '' else '/' || fnr end || " +
                                                                "case when snr is null then '' else '/' || snr end as ssid, " +
                                                                "proground.komm as komm, " +
                                                                "proground.gnr as gnr, " +
                                                                "proground.bnr as bnr, " +
                                                                "proground.snr as snr, " +
                                                                "proground.fnr as fnr, " +
                                                                "proground.name as name, " +
                                                                "proground.area as area, " +
                                                                "proground.purchase_cost as purchase_cost, " +
                                                                "proground.date_acquired as date_acquired, " +
                                                                "proground.repurchase_cost as repurchase_cost, " +
                                                                "proground.market_value as market_value, " +
                                                                "proground.market_val_date as market_val_date, " +
                                                                "proground.market_val_by as market_val_by, " +
                                                                "proground.book_value as book_value, " +
                                                                "proground.book_date as book_date " +
                                                                "from probldproground, proground " +
                                                                "where proground.proground_code = probldproground.proground_code and " +
                                                                "probldproground.probld_code = '" + EscapeSql(probld_code) + "'");
                // A non-OK result is turned into an exception so the same catch shows it.
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }
            }
            catch (DatabaseException e)
            {
                // Failures are shown in a message box and swallowed, so GetData continues with an
                // empty or partial ground table.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Loads one row per floor plus one FACADE and one SECTIONAL row into building_drawing,
        /// then accepts all changes in ds_object. Only customer "3503" has this table.
        /// </summary>
        public void GetBuildingDrawingData(string probld_code)
        {
            string ret = "OK";
            DataTable dt_building_drawing;

            try
            {
                // The table exists only when AddToDataSet created it for that customer.
                if (!ds_object.Tables.Contains("building_drawing"))
                {
                    return;
                }

                // Left join from floors, so every floor of the building appears even without a
                // drawing record; such rows have an empty building_drawing_id, which
                // SaveBuildingDrawingData later takes to mean "insert". bta falls back to
                // get_acc_bta_for_floor when the floor's own bta is null.
                string query = "select building_drawing.building_drawing_id, " +
                               "probldfloor.probld_code as building_code, " +
                               "building_drawing.drawing_category_code, " +
                               "probldfloor.probldfloor_code as floor_code, " +
                               "probldfloor.description, " +
                               "nvl(probldfloor.bta, get_acc_bta_for_floor(probldfloor.probld_code, probldfloor.probldfloor_code)) as bta, " +
                               "building_drawing.dwg_drawings_exist, " +
                               "building_drawing.tiff_drawings_exist, " +
                               "building_drawing.ifc_drawings_exist, " +
                               "building_drawing.rib_drawings_exist, " +
                               "building_drawing.rie_drawings_exist, " +
                               "building_drawing.riv_drawings_exist, " +
                               "building_drawing.ribr_drawings_exist, " +
                               "building_drawing.drawing_count, " +
                               "building_drawing.created_by, " +
                               "building_drawing.created_date, " +
                               "building_drawing.modified_by, " +
                               "building_drawing.modified_date " +
                               "from probldfloor left join building_drawing on probldfloor.probldfloor_code = building_drawing.floor_code and probldfloor.probld_code = building_drawing.building_code " +
                               "where probld_code = '{0}' and nvl(delete_flag,0) = 0";

                // The {0} placeholder is filled with the escaped building code.
                string strQuery = string.Format(query, EscapeSql(probld_code));

                ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "building_drawing", strQuery);
                if (ret != "OK")
                {
                    throw new DatabaseException(ret);
                }

                // After the fill, the FACADE and SECTIONAL rows are added to this same table.
                dt_building_drawing = ds_object.Tables["building_drawing"];

                // A building has at most one FACADE record used here; only the first matching row
                // is imported.
                query = "select * from building_drawing where building_code = '" + EscapeSql(probld_code) + "' and drawing_category_code = 'FACADE'";
                DataTable dt = ActiveDatabase.DatabaseHandler.GetDataTable(query);
                // With no stored FACADE record, a new row with no building_drawing_id is added so
                // the user can still set its flags; saving inserts it.
                if (dt.Rows.Count == 0)
                {
                    // floor_code is left empty on this row, which separates it from floor rows.
                    DataRow new_row = dt_building_drawing.NewRow();
                    new_row["building_code"] = probld_code;
                    new_row["drawing_category_code"] = "FACADE";
                    new_row["description"] = cJTApplicationText.GetUserMessage("FLOOR_CODE_FACADE");
                    dt_building_drawing.Rows.Add(new_row);
                }
                else
                {
                    // The stored record has no description column, so one is added and given the
                    // localized FACADE label before import.
                    dt.Columns.Add("description", typeof(string));
                    dt.Rows[0]["description"] = cJTApplicationText.GetUserMessage("FLOOR_CODE_FACADE");
                    // ImportRow copies the row into dt_building_drawing; columns are matched by
                    // name.
                    dt_building_drawing.ImportRow(dt.Rows[0]);
                }

                // Same handling as FACADE, for the SECTIONAL record.
                query = "select * from building_drawing where building_code = '" + EscapeSql(probld_code) + "' and drawing_category_code = 'SECTIONAL'";
                DataTable dt1 = ActiveDatabase.DatabaseHandler.GetDataTable(query);
                if (dt1.Rows.Count == 0)
                {
                    DataRow new_row = dt_building_drawing.NewRow();
                    new_row["building_code"] = probld_code;
                    new_row["drawing_category_code"] = "SECTIONAL";
                    new_row["description"] = cJTApplicationText.GetUserMessage("FLOOR_CODE_SECTIONAL");
                    dt_building_drawing.Rows.Add(new_row);
                }
                else
                {
                    dt1.Columns.Add("description", typeof(string));
                    dt1.Rows[0]["description"] = cJTApplicationText.GetUserMessage("FLOOR_CODE_SECTIONAL");
                    dt_building_drawing.ImportRow(dt1.Rows[0]);
                }

                // AcceptChanges makes every row in all of ds_object Unchanged, including the new
                // FACADE and SECTIONAL rows; SaveBuildingDrawingData therefore also treats
                // Unchanged rows with an empty id as new.
                ds_object.AcceptChanges();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Writes building_drawing rows straight to the database with hand-built SQL, one row at a
        /// time. Rows with no building_drawing_id are inserted with a new sequence id and rows with
        /// an id are updated; the first failure stops the loop and is shown to the user.
        /// </summary>
        public void SaveBuildingDrawingData()
        {
            string ret = "OK";

            try
            {
                // No table means no drawings for this customer.
                if (!ds_object.Tables.Contains("building_drawing"))
                {
                    return;
                }

                // Without update rights the method returns silently and nothing is written.
                ret = CheckPrivilegies("Update");
                if (ret != "OK")
                {
                    return;
                }

                // Only Unchanged and Modified rows are handled; rows in other states are passed
                // over.
                foreach (DataRow dr in ds_object.Tables["building_drawing"].Rows)
                {
                    // Unchanged rows are only written when they have no id, i.e. floors without a
                    // record or the FACADE and SECTIONAL rows added at load time.
                    if (dr.RowState == DataRowState.Unchanged)
                    {
                        // ToString on DBNull gives "", so this tests for a missing id.
                        if(dr["building_drawing_id"].ToString() == "")
                        {
                            int building_drawing_id = -1;
                            // The id comes from BUILDING_DRAWING_ID_SEQ and is stored in the row
                            // before the insert uses it.
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref building_drawing_id, "BUILDING_DRAWING_ID_SEQ");
                            dr["building_drawing_id"] = building_drawing_id;
                            dr["building_code"] = ProBldCode;
                            // Floor rows from the join have no category and become FLOOR; rows
                            // that already have one are the FACADE and SECTIONAL rows, whose
                            // floor_code is set to null.
                            if (dr["drawing_category_code"].ToString() == "")
                            {
                                dr["drawing_category_code"] = "FLOOR";
                            }
                            else
                            {
                                dr["floor_code"] = null;
                            }

                            // Each empty flag is set to "0" because the flags are written into the
                            // SQL unquoted, and an empty value would leave a gap in the value
                            // list.
                            if (dr["dwg_drawings_exist"].ToString().Equals(""))
                            {
                                dr["dwg_drawings_exist"] = "0";
                            }
                            if (dr["ifc_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ifc_drawings_exist"] = "0";
                            }
                            if (dr["tiff_drawings_exist"].ToString().Equals(""))
                            {
                                dr["tiff_drawings_exist"] = "0";
                            }
                            if (dr["rib_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rib_drawings_exist"] = "0";
                            }
                            if (dr["rie_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rie_drawings_exist"] = "0";
                            }
                            if (dr["riv_drawings_exist"].ToString().Equals(""))
                            {
                                dr["riv_drawings_exist"] = "0";
                            }
                            if (dr["ribr_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ribr_drawings_exist"] = "0";
                            }
                            // drawing_count is parsed as an int: "3" is stored as 3, while "" or
                            // "abc" become DBNull and are written as SQL null.
                            int n_count = 0;
                            if (int.TryParse(dr["drawing_count"].ToString(), out n_count))
                            {
                                dr["drawing_count"] = n_count;
                            }
                            else
                            {
                                dr["drawing_count"] = DBNull.Value;
                            }

                            // The in-memory row gets the application user and local time, while
                            // the inserted record takes Oracle's session user and sysdate.
                            dr["created_date"] = DateTime.Now;
                            dr["created_by"] = cStartData.JTUser;

                            // Text values are escaped and quoted; the id, the flags and the count
                            // go in unquoted as numbers.
                            ret = HelpClasses.RunInsertCommand("insert into building_drawing (building_drawing_id, building_code, drawing_category_code, floor_code, dwg_drawings_exist, ifc_drawings_exist, tiff_drawings_exist, rib_drawings_exist, rie_drawings_exist, riv_drawings_exist, ribr_drawings_exist, drawing_count, created_by, created_date) values (" +
                                                            dr["building_drawing_id"] + ", '" +
                                                            EscapeSql(dr["building_code"].ToString()) + "', '" +
                                                            EscapeSql(dr["drawing_category_code"].ToString()) + "', '" +
                                                            EscapeSql(dr["floor_code"].ToString()) + "', " +
                                                            dr["dwg_drawings_exist"].ToString() + ", " +
                                                            dr["ifc_drawings_exist"].ToString() + ", " +
                                                            dr["tiff_drawings_exist"].ToString() + ", " +
                                                            dr["rib_drawings_exist"].ToString() + ", " +
                                                            dr["rie_drawings_exist"].ToString() + ", " +
                                                            dr["riv_drawings_exist"].ToString() + ", " +
                                                            dr["ribr_drawings_exist"].ToString() + ", " +
                                                            (dr["drawing_count"] is DBNull ? "null" : dr["drawing_count"]) + ", user, sysdate)");
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                        }
                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        // A modified row with no id has no database record yet, so it takes the
                        // same insert path as above.
                        if (dr["building_drawing_id"].ToString() == "")
                        {
                            int building_drawing_id = -1;
                            ActiveDatabase.DatabaseHandler.NextSequenceId(ref building_drawing_id, "BUILDING_DRAWING_ID_SEQ");
                            dr["building_drawing_id"] = building_drawing_id;
                            dr["building_code"] = ProBldCode;
                            if (dr["drawing_category_code"].ToString() == "")
                            {
                                dr["drawing_category_code"] = "FLOOR";
                            }
                            else
                            {
                                dr["floor_code"] = null;
                            }

                            if (dr["dwg_drawings_exist"].ToString().Equals(""))
                            {
                                dr["dwg_drawings_exist"] = "0";
                            }
                            if (dr["ifc_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ifc_drawings_exist"] = "0";
                            }
                            if (dr["tiff_drawings_exist"].ToString().Equals(""))
                            {
                                dr["tiff_drawings_exist"] = "0";
                            }
                            if (dr["rib_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rib_drawings_exist"] = "0";
                            }
                            if (dr["rie_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rie_drawings_exist"] = "0";
                            }
                            if (dr["riv_drawings_exist"].ToString().Equals(""))
                            {
                                dr["riv_drawings_exist"] = "0";
                            }
                            if (dr["ribr_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ribr_drawings_exist"] = "0";
                            }
                            int n_count = 0;
                            if (int.TryParse(dr["drawing_count"].ToString(), out n_count))
                            {
                                dr["drawing_count"] = n_count;
                            }
                            else
                            {
                                dr["drawing_count"] = DBNull.Value;
                            }

                            dr["created_date"] = DateTime.Now;
                            dr["created_by"] = cStartData.JTUser;

                            ret = HelpClasses.RunInsertCommand("insert into building_drawing (building_drawing_id, building_code, drawing_category_code, floor_code, dwg_drawings_exist, ifc_drawings_exist, tiff_drawings_exist, rib_drawings_exist, rie_drawings_exist, riv_drawings_exist, ribr_drawings_exist, drawing_count, created_by, created_date) values (" +
                                                            dr["building_drawing_id"] + ", '" +
                                                            EscapeSql(dr["building_code"].ToString()) + "', '" +
                                                            EscapeSql(dr["drawing_category_code"].ToString()) + "', '" +
                                                            EscapeSql(dr["floor_code"].ToString()) + "', " +
                                                            dr["dwg_drawings_exist"].ToString() + ", " +
                                                            dr["ifc_drawings_exist"].ToString() + ", " +
                                                            dr["tiff_drawings_exist"].ToString() + ", " +
                                                            dr["rib_drawings_exist"].ToString() + ", " +
                                                            dr["rie_drawings_exist"].ToString() + ", " +
                                                            dr["riv_drawings_exist"].ToString() + ", " +
                                                            dr["ribr_drawings_exist"].ToString() + ", " +
                                                            (dr["drawing_count"] is DBNull ? "null" : dr["drawing_count"]) + ", user, sysdate)");
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                        }
                        else
                        {
                            // A modified row with an id is an existing record; flags and count are
                            // normalized the same way and then updated.
                            if (dr["dwg_drawings_exist"].ToString().Equals(""))
                            {
                                dr["dwg_drawings_exist"] = "0";
                            }
                            if (dr["ifc_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ifc_drawings_exist"] = "0";
                            }
                            if (dr["tiff_drawings_exist"].ToString().Equals(""))
                            {
                                dr["tiff_drawings_exist"] = "0";
                            }
                            if (dr["rib_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rib_drawings_exist"] = "0";
                            }
                            if (dr["rie_drawings_exist"].ToString().Equals(""))
                            {
                                dr["rie_drawings_exist"] = "0";
                            }
                            if (dr["riv_drawings_exist"].ToString().Equals(""))
                            {
                                dr["riv_drawings_exist"] = "0";
                            }
                            if (dr["ribr_drawings_exist"].ToString().Equals(""))
                            {
                                dr["ribr_drawings_exist"] = "0";
                            }
                            // Same parse rule as for inserts: a non-numeric count is written as
                            // null.
                            int n_count = 0;
                            if (int.TryParse(dr["drawing_count"].ToString(), out n_count))
                            {
                                dr["drawing_count"] = n_count;
                            }
                            else
                            {
                                dr["drawing_count"] = DBNull.Value;
                            }

                            // As with the insert, the row keeps the application user and local
                            // time while the database gets its session user and sysdate.
                            dr["modified_date"] = DateTime.Now;
                            dr["modified_by"] = cStartData.JTUser;

                            // Only the flags, the count and the audit columns are updated, by
                            // building_drawing_id; building, category and floor are left
                            // unchanged.
                            ret = HelpClasses.RunUpdateCommand("update building_drawing set dwg_drawings_exist = " +
                                                               dr["dwg_drawings_exist"].ToString() +
                                                               ", ifc_drawings_exist = " +
                                                               dr["ifc_drawings_exist"].ToString() +
                                                               ", tiff_drawings_exist = " +
                                                               dr["tiff_drawings_exist"].ToString() +
                                                               ", rib_drawings_exist = " +
                                                               dr["rib_drawings_exist"].ToString() +
                                                               ", rie_drawings_exist = " +
                                                               dr["rie_drawings_exist"].ToString() +
                                                               ", riv_drawings_exist = " +
                                                               dr["riv_drawings_exist"].ToString() +
                                                               ", ribr_drawings_exist = " +
                                                               dr["ribr_drawings_exist"].ToString() +
                                                               ", drawing_count = " +
                                                               (dr["drawing_count"] is DBNull ? "null" : dr["drawing_count"]) +
                                                               ", modified_by = user, modified_date = sysdate where building_drawing_id = " + dr["building_drawing_id"]);
                            if (ret != "OK")
                            {
                                throw new DatabaseException(ret);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Reloads all room cleaning rows for this building from the Renholdsoppgave select, using
        /// ProBldCode, which needs a loaded probld row.
        /// </summary>
        public void UpdateCleaningData()
        {
            // The shared select has a table alias cc, so the filter must use cc.probld_code.
            string strQuery = Renholdsoppgave.select_ccromservice + " where cc.probld_code = '" + EscapeSql(ProBldCode) + "'";

            // Clearing first keeps the fill from adding the fresh rows next to the old ones; this
            // throws if ccromservice is not in ds_object.
            ds_object.Tables["ccromservice"].Clear();
            ActiveDatabase.DatabaseHandler.GetDataSet(ds_object, "ccromservice", strQuery);
        }

        /// <summary>
        /// Replaces the lealease table with the leases linked to the given building through
        /// leasepro.
        /// </summary>
        public void GetLeaseData(string nodeCode)
        {
            // Uses DSObject rather than ds_object; the table must already exist there.
            var dt_lealease = DSObject.Tables["lealease"];
            dt_lealease.Clear();
            // The always-true 'validlease' = 'validlease' term keeps the WHERE clause in a form
            // that further " and ..." clauses can extend.
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt_lealease, $"select lealease.* from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where probld_code = '{EscapeSql(nodeCode)}')");
        }
        /// <summary>
        /// Builds the object, extends the data set and replaces the probld table definition with a
        /// query that also returns computed and matrikkel columns.
        /// </summary>
        public Bygning(DatabaseHandler conn, string s_cat_in, cNodeType jtnode)
            : base(conn, s_cat_in, jtnode)
        {
            // Must run before the table definitions change, so the columns named in l_dsp_felter
            // below already exist.
            AddToDataSet();

            string s_nodecode = jtnode.NodeCode;
            string query = "";

            // The variant for customers other than "5337" left-joins building_matrikkel on
            // MATRIKKEL_BLD_NUM; a building without a matrikkel match still loads, with nulls in
            // those columns.
            if (cStartData.CustomerID != "5337")
            {
                // ka = bta - nta and bra = p_rom + s_rom, e.g. bta 500 and nta 420 give ka 80; in
                // Oracle a null operand makes the result null. drawings_acc_bta takes bta itself
                // and falls back to the summed value when bta is null.
                query = "select probld.*, " +
                        "bta - nta as ka, " +
                        "p_rom + s_rom as bra, " +
                        "get_acc_bta_for_building(probld_code) as acc_bta, " +
                        "nvl(bta, get_acc_bta_for_building(probld_code)) as drawings_acc_bta, " +
                        "get_acc_nta_for_building(probld_code) as acc_nta, " +
                        "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                        "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                        "get_acc_ka_for_building(probld_code) as acc_ka, " +
                        "get_acc_bra_for_building(probld_code) as acc_bra, " +
                        "(select count(*) from probldfloor where probld_code = '{0}') as drawings_number_floors, " +
                        "building_matrikkel.bygnings_nr, " +
                        "building_matrikkel.tatt_i_bruk_dato, " +
                        "building_matrikkel.igangsatt_dato, " +
                        "building_matrikkel.godkjent_dato, " +
                        "building_matrikkel.antall_etasjer, " +
                        "building_matrikkel.antall_boliger, " +
                        "building_matrikkel.bra_til_bolig, " +
                        "building_matrikkel.bra_til_annet, " +
                        "building_matrikkel.bra_totalt, " +
                        "building_matrikkel.bta_til_bolig, " +
                        "building_matrikkel.bta_til_annet, " +
                        "building_matrikkel.bta_totalt, " +
                        "building_matrikkel.bya as bya_matrikkel, " +
                        "building_matrikkel.bygnings_status_kode, " +
                        "building_matrikkel.bygnings_type_kode, " +
                        "building_matrikkel.har_kulturminne, " +
                        "building_matrikkel.created_date as created_date_matrikkel " +
                        "from probld left join building_matrikkel on probld.MATRIKKEL_BLD_NUM = building_matrikkel.bygnings_nr where probld.probld_code = '{0}'";
            }
            else
            {
                // Same computed columns without the matrikkel join, for customer "5337".
                query = "select probld.*, " +
                        "bta - nta as ka, " +
                        "p_rom + s_rom as bra, " +
                        "get_acc_bta_for_building(probld_code) as acc_bta, " +
                        "nvl(bta, get_acc_bta_for_building(probld_code)) as drawings_acc_bta, " +
                        "get_acc_nta_for_building(probld_code) as acc_nta, " +
                        "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                        "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                        "get_acc_ka_for_building(probld_code) as acc_ka, " +
                        "get_acc_bra_for_building(probld_code) as acc_bra, " +
                        "(select count(*) from probldfloor where probld_code = '{0}') as drawings_number_floors from probld where probld.probld_code = '{0}'";
            }

            // Both variants use {0} for the building code, including in the floor count subquery,
            // so one Format call fills every occurrence.
            string s_sql = string.Format(query, EscapeSql(s_nodecode));

            // The probld definition from the base class gets the new SQL, stored with "override"
            // in front of it.
            ISYTableDef td = (ISYTableDef)ht_tables["probld"];
            td.s_sql = "override" + s_sql;
            // These names match the computed columns added in AddToDataSet and selected above.
            td.l_dsp_felter.Add("ka");
            td.l_dsp_felter.Add("bra");
            td.l_dsp_felter.Add("acc_bta");
            td.l_dsp_felter.Add("drawings_acc_bta");
            td.l_dsp_felter.Add("acc_nta");
            td.l_dsp_felter.Add("acc_p_rom");
            td.l_dsp_felter.Add("acc_s_rom");
            td.l_dsp_felter.Add("acc_ka");
            td.l_dsp_felter.Add("acc_bra");
            td.l_dsp_felter.Add("drawings_number_floors");

            // The matrikkel field names are added only when the query and AddToDataSet include
            // them, so the three checks on CustomerID must stay in step.
            if (cStartData.CustomerID != "5337")
            {
                td.l_dsp_felter.Add("bygnings_nr");
                td.l_dsp_felter.Add("tatt_i_bruk_dato");
                td.l_dsp_felter.Add("igangsatt_dato");
                td.l_dsp_felter.Add("godkjent_dato");
                td.l_dsp_felter.Add("antall_etasjer");
                td.l_dsp_felter.Add("antall_boliger");
                td.l_dsp_felter.Add("bra_til_bolig");
                td.l_dsp_felter.Add("bra_til_annet");
                td.l_dsp_felter.Add("bra_totalt");
                td.l_dsp_felter.Add("bta_til_bolig");
                td.l_dsp_felter.Add("bta_til_annet");
                td.l_dsp_felter.Add("bta_totalt");
                td.l_dsp_felter.Add("bya_matrikkel");
                td.l_dsp_felter.Add("bygnings_status_kode");
                td.l_dsp_felter.Add("bygnings_type_kode");
                td.l_dsp_felter.Add("har_kulturminne");
                td.l_dsp_felter.Add("created_date_matrikkel");
            }

            // The changed definition is written back under its key.
            ht_tables["probld"] = td;

            // Floor, flat, room and zone definitions get the computed column names that
            // AddToDataSet added to their tables.
            ISYTableDef td_floor = (ISYTableDef)ht_tables["probldfloor"];
            td_floor.l_dsp_felter.Add("ka");
            td_floor.l_dsp_felter.Add("bra");
            td_floor.l_dsp_felter.Add("acc_bta");
            td_floor.l_dsp_felter.Add("acc_nta");
            td_floor.l_dsp_felter.Add("acc_ka");
            ht_tables["probldfloor"] = td_floor;

            ISYTableDef td_flat = (ISYTableDef)ht_tables["probldflat"];
            td_flat.l_dsp_felter.Add("ka");
            td_flat.l_dsp_felter.Add("bra");
            td_flat.l_dsp_felter.Add("acc_bta");
            td_flat.l_dsp_felter.Add("acc_nta");
            td_flat.l_dsp_felter.Add("acc_ka");
            ht_tables["probldflat"] = td_flat;

            ISYTableDef td_rom = (ISYTableDef)ht_tables["probldrom"];
            td_rom.l_dsp_felter.Add("ka");
            ht_tables["probldrom"] = td_rom;

            ISYTableDef td_zone = (ISYTableDef)ht_tables["probldzone"];
            td_zone.l_dsp_felter.Add("ka");
            td_zone.l_dsp_felter.Add("bra");
            td_zone.l_dsp_felter.Add("acc_bta");
            td_zone.l_dsp_felter.Add("acc_nta");
            td_zone.l_dsp_felter.Add("acc_ka");
            ht_tables["probldzone"] = td_zone;
        }

        /// <summary>
        /// Sets probld.image_id for one building and runs the update at once, outside the object's
        /// own save.
        /// </summary>
        public static void UpdateBuildingImage(string image_id, string probld_code)
        {
            long imageIdNumber;
            // An id that parses as a whole number is written unquoted in invariant form, e.g.
            // "0042" becomes 42; anything else, e.g. "img7", is escaped and quoted.
            string imageIdValue = long.TryParse(image_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out imageIdNumber)
                ? imageIdNumber.ToString(CultureInfo.InvariantCulture)
                : "'" + EscapeSql(image_id) + "'";
            // The statement is prepared first and run by ExecuteUpdateSQL in the next step.
            ActiveDatabase.DatabaseHandler.NewUpdateCommand("update probld set image_id = " + imageIdValue + " where probld_code = '" + EscapeSql(probld_code) + "'");
            int rows = -1;
            // The affected row count is read into rows but not checked.
            ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rows);
        }

        /// <summary>
        /// Deletes a building after a privilege check and a yes/no question, in one transaction,
        /// and returns whether it was deleted.
        /// </summary>
        public static bool DeleteBuildingObject(cNodeType jtnode)
        {
            try
            {
                // Without delete rights for "EBA" the user is told so and nothing is deleted.
                if (!cStartData.CheckDeletePriv("EBA"))
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PROBLDDELETE"), cStartData.JTAppMainName);
                    return false;
                }

                // The question text is looked up by ASKDELETE plus the node's category and shows
                // the node name; answering no returns false before any transaction starts.
                if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELETE" + jtnode.ObjectCategory) + " (" + jtnode.NodeName + ")", cStartData.JTAppMainName).ToLower() == "no") return false;

                // Both deletes run in one transaction so that either both commit or, on a database
                // error, the rollback below undoes both.
                ActiveDatabase.DatabaseHandler.BeginTransaction();

                string code = jtnode.NodeCode;

                // ccprobldpar rows are removed before the building row.
                string s_retvalue = HelpClasses.RunDeleteCommand("delete from ccprobldpar where probld_code = '" + EscapeSql(code) + "'");
                if (s_retvalue != "OK")
                {
                    throw new DatabaseException(s_retvalue);
                }

                s_retvalue = HelpClasses.RunDeleteCommand("delete from probld where probld_code = '" + EscapeSql(code) + "'");
                if (s_retvalue != "OK")
                {
                    throw new DatabaseException(s_retvalue);
                }

                // Commits only after both deletes returned OK.
                ActiveDatabase.DatabaseHandler.Commit();
                return true;
            }
            catch (DatabaseException dex)
            {
                // Only DatabaseException is caught here; it rolls back before the message is
                // shown.
                ActiveDatabase.DatabaseHandler.Rollback();
                // ORA-02292 is Oracle's error for a delete blocked by child records, so the user
                // gets a message that the building cannot be deleted instead of the raw database
                // text.
                if (dex.DatabaseMessage.Contains("ORA-02292"))
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DELETENOTVALIDPROBLD"), cStartData.JTAppMainName);
                }
                else
                {
                    cUserMessage.ShowMessage(dex.DatabaseMessage, cStartData.JTAppMainName);
                }

                return false;
            }
        }

        /// <summary>
        /// Runs an advanced search over buildings into the "probld" table of ds and returns "OK" or
        /// the database message; s_foundcat is always the category passed in.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat, out string s_foundcat)
        {
            string ret = "OK";
            s_foundcat = s_cat;

            try
            {
                string query = "";

                // Customers other than "5337" get the query with the building_matrikkel join, so
                // the search conditions can refer to its columns.
                if (cStartData.CustomerID != "5337")
                {
                    // isyobjecttypename falls back to 'Bygning' when the building has no type;
                    // pro_name reads like "Name (code)".
                    query = "select probld.*, " +
                            "case when probld.probld_type is null then 'Bygning' else (select description from probldtype where probld_type = probld.probld_type) end isyobjecttypename, " +
                            "bta - nta as ka, " +
                            "p_rom + s_rom as bra, " +
                            "get_acc_bta_for_building(probld_code) as acc_bta, " +
                            "get_acc_nta_for_building(probld_code) as acc_nta, " +
                            "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                            "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                            "get_acc_ka_for_building(probld_code) as acc_ka, " +
                            "get_acc_bra_for_building(probld_code) as acc_bra, " +
                            "'PROBLD' as searchtype, " +
                            "null as searchdato, " +
                            "'PROBLD' as searchkategori, " +
                            "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = probld.pro_code) as pro_name " +
                            "from probld left join building_matrikkel on probld.MATRIKKEL_BLD_NUM = building_matrikkel.bygnings_nr where ('validprobld' = 'validprobld')";
                }
                else
                {
                    query = "select probld.*, " +
                            "case when probld.probld_type is null then 'Bygning' else (select description from probldtype where probld_type = probld.probld_type) end isyobjecttypename, " +
                            "bta - nta as ka, " +
                            "p_rom + s_rom as bra, " +
                            "get_acc_bta_for_building(probld_code) as acc_bta, " +
                            "get_acc_nta_for_building(probld_code) as acc_nta, " +
                            "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                            "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                            "get_acc_ka_for_building(probld_code) as acc_ka, " +
                            "get_acc_bra_for_building(probld_code) as acc_bra, " +
                            "'PROBLD' as searchtype, " +
                            "null as searchdato, " +
                            "'PROBLD' as searchkategori, " +
                            "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = probld.pro_code) as pro_name " +
                            "from probld  where ('validprobld' = 'validprobld')";
                }

                // htblsplit is passed empty to BuildAdvancedSearchWhere.
                Hashtable htblsplit = new Hashtable();
                string s_where = "";
                // The category is passed upper-cased for both category arguments.
                s_where = BuildAdvancedSearchWhere(qry_list, s_cat.ToUpper(), s_cat.ToUpper(), htblsplit);

                // The always-true 'validprobld' term lets the conditions be added with " and "; an
                // empty condition returns every building.
                if (s_where.Length > 0)
                {
                    query += " and " + s_where;
                }

                // ReplaceSQLText runs on the finished query before it is executed.
                query = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, query);

                // Results go into the caller's data set, in the "probld" table.
                ret = conn.GetDataSet(ds, "probld", query);
                if (ret != "OK")
                    throw new DatabaseException(ret);
            }
            catch (DatabaseException dbe)
            {
                // Database errors are returned as text; other exceptions are not caught here.
                ret = dbe.DatabaseMessage;
            }

            return ret;
        }

        /// <summary>
        /// Runs a free-text search over buildings into ds and returns "OK" or the database message.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value)
        {
            string ret = "OK";

            try
            {
                // An empty search value runs no query and returns "OK".
                if (s_value.Length > 0)
                {
                    // Same columns as the advanced search, always without the matrikkel join.
                    string query = "select probld.*, " +
                                   "case when probld.probld_type is null then 'Bygning' else (select description from probldtype where probld_type = probld.probld_type) end isyobjecttypename, " +
                                   "bta - nta as ka, " +
                                   "p_rom + s_rom as bra, " +
                                   "get_acc_bta_for_building(probld_code) as acc_bta, " +
                                   "get_acc_nta_for_building(probld_code) as acc_nta, " +
                                   "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                                   "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                                   "get_acc_ka_for_building(probld_code) as acc_ka, " +
                                   "get_acc_bra_for_building(probld_code) as acc_bra, " +
                                   "'PROBLD' as searchtype, " +
                                   "null as searchdato, " +
                                   "'PROBLD' as searchkategori, " +
                                   "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = probld.pro_code) as pro_name " +
                                   "from probld where ('validprobld' = 'validprobld')";

                    // A query object for the probld table is built so BuildSimpleSearchWhere knows
                    // which fields to search.
                    cUserQuery uqry = new cUserQuery(ActiveDatabase.DatabaseHandler);
                    uqry.QryList = new ArrayList();
                    Hashtable htblsplit = new Hashtable();
                    cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref uqry, "probld", ref htblsplit);

                    string s_where = "";
                    // No conditions means no query, and the result stays "OK".
                    s_where = BuildSimpleSearchWhere(s_value, uqry, "PROBLD");

                    if (s_where.Length > 0)
                    {
                        string s_sql = query + " and " + s_where;
                        // As in AdvancedSearch, ReplaceSQLText runs on the finished statement.
                        s_sql = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql);

                        ret = conn.GetDataSet(ds, "probld", s_sql);
                        if (ret != "OK")
                            throw new DatabaseException(ret);
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                // The error is shown to the user; ret already holds the error text from
                // GetDataSet, so the caller also gets it back.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            // Returns "OK" or the database message.
            return ret;
        }

        /// <summary>
        /// Fills the mail placeholders in subject and body from the first probld row; with no row
        /// both stay unchanged.
        /// </summary>
        protected override void SubstitutePlaceholdersWithObjectInformation(ref string subject, ref string body)
        {
            // All values are read from Rows[0], so a table with no rows leaves the templates as
            // they are.
            if (ds_object.Tables["probld"] != null && ds_object.Tables["probld"].Rows.Count > 0)
            {
                DataRow dr = ds_object.Tables["probld"].Rows[0];
                // opprettet_dato is cast straight to DateTime, so it must hold a date; both dates
                // use cStartData.LangDateFormat.
                string opprettetDato = ((DateTime)dr["opprettet_dato"]).ToString(cStartData.LangDateFormat);
                // An empty endret_dato gives an empty string instead of a date.
                string oppdatertDato = dr["endret_dato"] is DBNull ? "" : ((DateTime)dr["endret_dato"]).ToString(cStartData.LangDateFormat);
                string eiendomsForvalter = GetPropertyManager(dr["pro_code"].ToString());
                string objektStatus = GetBuildingStatus(dr["probld_status"].ToString());
                string eierforhold = GetOwnership(dr["prool_code"].ToString());
                
                // Subject and body use the same seven placeholders, each with the same value, and
                // every occurrence is replaced.
                subject = subject.Replace("#objektnr#", dr["probld_code"].ToString());
                subject = subject.Replace("#objektnavn#", dr["name"].ToString());
                subject = subject.Replace("#status#", objektStatus);
                subject = subject.Replace("#eiendforvalter#", eiendomsForvalter);
                subject = subject.Replace("#eierforhold#", eierforhold);
                subject = subject.Replace("#opprettetdato#", opprettetDato);
                subject = subject.Replace("#endretdato#", oppdatertDato);

                body = body.Replace("#objektnr#", dr["probld_code"].ToString());
                body = body.Replace("#objektnavn#", dr["name"].ToString());
                body = body.Replace("#status#", objektStatus);
                body = body.Replace("#eiendforvalter#", eiendomsForvalter);
                body = body.Replace("#eierforhold#", eierforhold);
                body = body.Replace("#opprettetdato#", opprettetDato);
                body = body.Replace("#endretdato#", oppdatertDato);
            }
        }

        private string GetBuildingStatus(string probldStatus)
        {
            string retval = "";

            try
            {
                // Looks up the description for the status code; any failure, including no matching
                // row, leaves the result as "".
                retval = HelpClasses.GetDBText($"select description from probldstatus where probld_status = '{EscapeSql(probldStatus)}'").ToString();
            }
            catch (Exception)
            {
            }

            // Returns the description, or "" when the lookup failed.
            return retval;
        }
    }
}
