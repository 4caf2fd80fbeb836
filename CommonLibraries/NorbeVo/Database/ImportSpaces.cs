/*
 * Writes a building, its floors and its rooms from an IFC import into probld, probldfloor and
 * probldrom, all keyed by ProBldCode rather than by any code on the building object.
 * InsertRoomToDatabase is the entry point. It makes sure the room's building and floor rows exist,
 * inserts the room if it is absent, then writes the area, height and perimeter columns. The
 * ExistsInDatabase flags cache these checks, so once a flag is set, later rooms skip the query for
 * that building or floor.
 */
using System;
using CommonLibraries.NorbeVo.Import;

namespace CommonLibraries.NorbeVo.Database
{
    public class ImportSpaces
    {
        /// <summary>
        /// Counts successful inserts of building, floor and room rows only. Column updates are not
        /// counted.
        /// </summary>
        public int ObjectsImported { get; set; }
        public string IfcFileName { get; set; }
        public string ProBldCode { get; set; }

        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// An existing probld row with this code is left unchanged and only marked as existing. The
        /// flag is set only when RunInsertCommand returns "OK", so a failed insert leaves it false
        /// and the next room tries again.
        /// </summary>
        private void InsertOrUpdateBuildingToDatabase(BuildingFromIfc building)
        {
            int cnt = HelpClasses.GetDBInt(string.Format("select count(*) from probld where probld_code = '{0}'",
                SqlQuote(ProBldCode)));

            if (cnt > 0)
                building.ExistsInDatabase = true;
            else
            {
                int newObjId = HelpClasses.NextSequenceId("OBJID_SEQ");
                string objId = newObjId.ToString();
                if (HelpClasses.RunInsertCommand(string.Format("insert into probld (probld_code, objid, name, guid, ifcfile_path) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    SqlQuote(ProBldCode), objId, SqlQuote(building.Name), SqlQuote(building.Guid), SqlQuote(IfcFileName))) == "OK")
                {
                    ObjectsImported++;
                    building.ExistsInDatabase = true;
                }
            }
        }

        /// <summary>
        /// A floor is identified by ProBldCode plus the floor code, and the same "OK" rule governs
        /// its flag.
        /// </summary>
        private void InsertFloorToDatabase(FloorFromIfc floor)
        {
            int cnt = HelpClasses.GetDBInt(string.Format("select count(*) from probldfloor where probld_code = '{0}' and probldfloor_code = '{1}'",
                SqlQuote(ProBldCode), SqlQuote(floor.Code)));

            if (cnt > 0)
                floor.ExistsInDatabase = true;
            else
            {
                int newObjId = HelpClasses.NextSequenceId("OBJID_SEQ");
                string objId = newObjId.ToString();
                if (HelpClasses.RunInsertCommand(string.Format(
                        "insert into probldfloor (probld_code, probldfloor_code, objid, description, guid, ifcfile_path) " +
                            "values ('{0}', '{1}', {2}, '{3}', '{4}', '{5}')",
                        SqlQuote(ProBldCode), SqlQuote(floor.Code), objId, SqlQuote(floor.Name), SqlQuote(floor.Guid), SqlQuote(IfcFileName))) == "OK")
                {
                    ObjectsImported++;
                    floor.ExistsInDatabase = true;
                }
            }
        }

        /// <summary>
        /// The column name goes directly into the SQL text, while the value is passed as a
        /// parameter named after the column. The response and pos are not inspected.
        /// </summary>
        private void UpdateAmount(string fieldName, string probldCode, string probldRoomCode, double fieldValue)
        {
            string sql = string.Format("update probldrom set {0} = ? where probld_code = '{1}' and probldrom_code = '{2}'",
                fieldName, SqlQuote(probldCode), SqlQuote(probldRoomCode));
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterValue("Update",
                fieldName, "double", 0, fieldValue);

            int pos = 0;
            string response = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref pos);
        }

        public void InsertRoomToDatabase(RoomFromIfc room)
        {
            // A room without a building is skipped entirely, with no rows or updates.
            if (room.Building == null)
                return;

            if (room.Building != null && !room.Building.ExistsInDatabase)
                InsertOrUpdateBuildingToDatabase(room.Building);

            if (room.Floor != null && !room.Floor.ExistsInDatabase)
                InsertFloorToDatabase(room.Floor);

            int cnt = HelpClasses.GetDBInt(string.Format("select count(*) from probldrom where probld_code = '{0}' and probldrom_code = '{1}'",
                SqlQuote(ProBldCode), SqlQuote(room.Code)));

            if (cnt > 0)
            {
                room.ExistsInDatabase = true;
            }
            else
            {
                int newObjId = HelpClasses.NextSequenceId("OBJID_SEQ");
                string objId = newObjId.ToString();
                // Inserting a room reads room.Floor.Code, so a room with a null Floor that is not
                // already stored throws here.
                if (HelpClasses.RunInsertCommand(string.Format(
                        "insert into probldrom (probld_code, probldfloor_code, probldrom_code, objid, description, guid, ifcfile_path) " +
                            "values ('{0}', '{1}', '{2}', {3}, '{4}', '{5}', '{6}')",
                        SqlQuote(ProBldCode), SqlQuote(room.Floor.Code), SqlQuote(room.Code), objId, SqlQuote(room.Name), SqlQuote(room.Guid), SqlQuote(IfcFileName))) == "OK")
                {
                    ObjectsImported++;
                    room.ExistsInDatabase = true;
                }
            }

            // A zero value counts as absent and leaves the column untouched. A nonzero net area is
            // written to both nta and lease_area.
            if (room.ExistsInDatabase && room.GrossFloorArea != 0)
                UpdateAmount("area", ProBldCode, room.Code, room.GrossFloorArea);

            if (room.ExistsInDatabase && room.NetFloorArea != 0)
            {
                UpdateAmount("nta", ProBldCode, room.Code, room.NetFloorArea);
                UpdateAmount("lease_area", ProBldCode, room.Code, room.NetFloorArea);
            }

            if (room.ExistsInDatabase && room.Height != 0)
                UpdateAmount("height", ProBldCode, room.Code, room.Height);

            if (room.ExistsInDatabase && room.GrossPerimeter != 0)
                UpdateAmount("perimeter", ProBldCode, room.Code, room.GrossPerimeter);
        }
    }
}
