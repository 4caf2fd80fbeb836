/*
 * Writes a five-level location hierarchy (regions, properties, buildings, floors, zones) into the
 * HyperDoc tables level_1 to level_5 through a shared DatabaseHandler. The constructor reads the
 * HyperDoc connect string once per process into static fields and opens a connection for each
 * instance. Each Update method escapes its text inputs with SqlText and checks whether the row's
 * id exists; it then runs an UPDATE or an INSERT. Each reports "OK" or an error message as a
 * string instead of throwing. Callers can group several updates with BeginTransaction, then Commit
 * or Rollback.
 */
using System;
using CommonLibraries.DatabaseManager;
using FDVLib;
namespace HyperDocIntegration .HyperDocDatabase
{
    public class HyperDocDatabaseHandler
    {

        /// <summary>
        /// Static, so the parsing in the constructor runs only while this is still null; every
        /// later instance reuses the parsed parts.
        /// </summary>
        private static string hyperDocConnectString = null;
        private static string hyperDocUser = null;
        private static string hyperDocPassword = null;
        private static string hyperDocDatabase = null;
        /// <summary>
        /// Stays null when the connect string is empty, so HyperDocIsConnected should be checked
        /// before calling the transaction or Update methods.
        /// </summary>
        private DatabaseHandler hyperDocDb = null;


        public HyperDocDatabaseHandler()
        {

            if (hyperDocConnectString == null)
            {
                hyperDocConnectString = FDVLib.cStartData.GetJTParameter("HyperDocConnectString");
                // Splits a string of the form "Source;User id=abc;Password=pw" into parts: for
                // that example the database part is "Source", the user "abc" and the password
                // "pw".
                int upos = hyperDocConnectString.IndexOf(";User id");
                // A result of 0 or -1 means no user section is recognised, and the whole string is
                // handed to DatabaseHandler unchanged.
                if (upos > 0)
                {
                    hyperDocDatabase = hyperDocConnectString.Substring(0, upos);
                    int ppos = hyperDocConnectString.IndexOf(";Password");

                    // The offsets 9 and 10 are the lengths of ";User id=" and ";Password=", so
                    // only the values after the equals signs are kept.
                    hyperDocUser = hyperDocConnectString.Substring(upos + 9, ppos - (upos + 9));
                    hyperDocPassword = hyperDocConnectString.Substring(ppos + 10);
                }
                else
                {
                    hyperDocDatabase = hyperDocConnectString;
                }

            }

            if (hyperDocConnectString != null && hyperDocConnectString != "")
            {
                // With a user parsed, the connection is built from separate user, database and
                // password parts; otherwise the raw connect string is passed through.
                if (hyperDocUser != null && hyperDocUser != "")
                {
                    hyperDocDb = new DatabaseHandler(hyperDocUser, hyperDocDatabase, hyperDocPassword, "OLEDB", "SQLServer");
                }
                else
                {
                    hyperDocDb = new DatabaseHandler(hyperDocConnectString, "OLEDB", "SQLServer");
                }
            }

        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }



        #region Database Controll
        public void BeginTransaction()
        {
            hyperDocDb.BeginTransaction();
        }

        public void Rollback()
        {
            hyperDocDb.Rollback();
        }

        public void Commit()
        {
            hyperDocDb.Commit();
        }

        public bool HyperDocIsConnected
        {
            get
            {
                bool retBool = false;

                // Both conditions are needed: hyperDocDb is null when no connect string was
                // configured, and DatabaseStatus must report exactly "OK".
                if (hyperDocDb != null && hyperDocDb.DatabaseStatus() == "OK")
                {
                    retBool = true;
                }
                return retBool;
            }
        }



        #endregion

        /// <summary>
        /// Upserts a level_1 row keyed by customRegionCode. It returns "OK" on success, or the
        /// database or exception message on failure.
        /// </summary>
        public string UpdateCustomRegionInHyperDoc(string customRegionCode, string customRegionName)
        {
            string retStr = "OK";
            customRegionCode = SqlText(customRegionCode);
            customRegionName = SqlText(customRegionName);

            try
            {
                // A count above zero means the id already exists, so the row is updated in place
                // instead of inserting a duplicate key.
                if (FDVLib.HelpClasses.GetDBInt(hyperDocDb, "select count (*) from level_1 where level_1_id = '" + customRegionCode + "'") > 0)
                {
                    // The description is the code and name joined by a space; for example, code
                    // "R1" and name "North" give "R1 North".
                    retStr = FDVLib.HelpClasses.RunUpdateCommand(hyperDocDb, "update level_1 set level_1_name = '" + customRegionName + "', level_1_description = '" + customRegionCode + " " + customRegionName + "' where level_1_id = '" + customRegionCode + "'");

                    if (retStr != "OK")
                    {
                        // A non-OK helper result is turned into a DatabaseException so both
                        // branches share the catch blocks below, which return the message.
                        throw new DatabaseException(retStr);
                    }
                }
                else
                {
                    retStr = FDVLib.HelpClasses.RunInsertCommand(hyperDocDb, "insert into level_1 (level_1_id, level_1_name, level_1_description) values ('" + customRegionCode + "', '" + customRegionName + "', '" + customRegionCode + " " + customRegionName + "')");
                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
            }
            catch (DatabaseException e)
            {
                retStr = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retStr = e.Message;
            }

            return retStr;
        }



        /// <summary>
        /// Upserts a level_2 row keyed by propertyCode and links it to its parent level_1 row
        /// through ecoOrgCode. An update also moves an existing property under that parent.
        /// </summary>
        public string UpdatePropertyInHyperDoc(string ecoOrgCode, string ecoOrgName, string propertyCode, string propertyName)
        {
            string retStr = "OK";
            ecoOrgCode = SqlText(ecoOrgCode);
            propertyCode = SqlText(propertyCode);
            propertyName = SqlText(propertyName);

            try
            {
                // Same existence check as for regions, applied to level_2.
                if (FDVLib.HelpClasses.GetDBInt(hyperDocDb, "select count (*) from level_2 where level_2_id = '" + propertyCode + "'") > 0)
                {
                    retStr = FDVLib.HelpClasses.RunUpdateCommand(hyperDocDb, "update level_2 set level_1_id = '" + ecoOrgCode + "', level_2_name = '" + propertyName + "', level_2_description = '" + propertyCode + " " + propertyName + "' where level_2_id = '" + propertyCode + "'");

                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
                else
                {
                    // The parent id is written alongside the new row's own id, name and "code
                    // name" description.
                    retStr = FDVLib.HelpClasses.RunInsertCommand(hyperDocDb, "insert into level_2 (level_1_id, level_2_id, level_2_name, level_2_description) values ('" + ecoOrgCode + "', '" + propertyCode + "', '" + propertyName + "', '" + propertyCode + " " + propertyName + "')");
                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
            }
            catch (DatabaseException e)
            {
                retStr = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retStr = e.Message;
            }


            return retStr;
        }


        /// <summary>
        /// Upserts a level_3 row keyed by buildingCode and linked to its parent property through
        /// propertyCode.
        /// </summary>
        public string UpdateBuildingInHyperDoc(string propertyCode, string propertyName, string buildingCode, string buildingName)
        {
            string retStr = "OK";
            propertyCode = SqlText(propertyCode);
            buildingCode = SqlText(buildingCode);
            buildingName = SqlText(buildingName);

            try
            {
                if (FDVLib.HelpClasses.GetDBInt(hyperDocDb, "select count (*) from level_3 where level_3_id = '" + buildingCode + "'") > 0)
                {
                    // The parent link is rewritten on update, so calling this with a different
                    // propertyCode re-parents the building.
                    retStr = FDVLib.HelpClasses.RunUpdateCommand(hyperDocDb, "update level_3 set level_2_id = '" + propertyCode + "', level_3_name = '" + buildingName + "', level_3_description = '" + buildingCode + " " + buildingName + "' where level_3_id = '" + buildingCode + "'");

                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
                else
                {
                    retStr = FDVLib.HelpClasses.RunInsertCommand(hyperDocDb, "insert into level_3 (level_2_id, level_3_id, level_3_name, level_3_description) values ('" + propertyCode + "', '" + buildingCode + "', '" + buildingName + "', '" + buildingCode + " " + buildingName + "')");

                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
            }
            catch (DatabaseException e)
            {
                retStr = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retStr = e.Message;
            }


            return retStr;
        }


        /// <summary>
        /// Upserts a level_4 row keyed by floorId rather than floorCode. It links the row to its
        /// building through buildingCode.
        /// </summary>
        public string UpdateFloorInHyperDoc(string buildingCode, string buildingName, string floorCode, string floorName, string floorId)
        {
            string retStr = "OK";
            buildingCode = SqlText(buildingCode);
            floorCode = SqlText(floorCode);
            floorName = SqlText(floorName);
            floorId = SqlText(floorId);

            try
            {
                if (FDVLib.HelpClasses.GetDBInt(hyperDocDb, "select count (*) from level_4 where level_4_id = '" + floorId + "'") > 0)
                {
                    // Unlike levels 1 to 3, the name here holds "code name" and the description
                    // only the name; for example, "F2" and "Office" give name "F2 Office" and
                    // description "Office".
                    retStr = FDVLib.HelpClasses.RunUpdateCommand(hyperDocDb, "update level_4 set level_3_id = '" + buildingCode + "', level_4_name = '" + floorCode + " " + floorName + "' , level_4_description = '" + floorName + "' where level_4_id = '" + floorId + "'");

                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
                else
                {
                    // The insert uses the same field layout as the update above: floorId as key,
                    // "code name" as name, name alone as description.
                    retStr = FDVLib.HelpClasses.RunInsertCommand(hyperDocDb, "insert into level_4 (level_3_id, level_4_id, level_4_name, level_4_description) values ('" + buildingCode + "', '" + floorId + "', '" + floorCode + " " + floorName + "', '" + floorName + "')");
                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
            }
            catch (DatabaseException e)
            {
                retStr = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retStr = e.Message;
            }


            return retStr;
        }

        /// <summary>
        /// Upserts a level_5 row keyed by zoneId and linked to a level_4 row through floorCode. It
        /// also stores probldZoneCode in level_5_isyid and the zone's area.
        /// </summary>
        public string UpdateZoneInHyperDoc(string probldZoneCode, string floorCode, string floorName, string zoneCode, string zoneName, double zoneArea, string zoneId)
        {
            string retStr = "OK";
            probldZoneCode = SqlText(probldZoneCode);
            floorCode = SqlText(floorCode);
            zoneCode = SqlText(zoneCode);
            zoneName = SqlText(zoneName);
            zoneId = SqlText(zoneId);

            try
            {
                // The area is the one value bound as a positional ? parameter rather than
                // concatenated, so the command is built and executed directly on hyperDocDb
                // instead of through the helper methods.
                if (FDVLib.HelpClasses.GetDBInt(hyperDocDb, "select count (*) from level_5 where level_5_id = '" + zoneId + "'") > 0)
                {
                    string sqlCommString = "update level_5 set level_5_area = ?, level_4_id = '" + floorCode + "', level_5_name = '" + zoneCode + " " + zoneName + "', level_5_description = '" + zoneName + "' , level_5_isyid = '" + probldZoneCode + "' where level_5_id = '" + zoneId + "'";
                    // NewUpdateCommand must come before NewParameterValue, which attaches zoneArea
                    // as a double to the "Update" command's single ? placeholder.
                    hyperDocDb.NewUpdateCommand(sqlCommString);
                    hyperDocDb.NewParameterValue("Update", "level_5_area", "double", 0, zoneArea);
                    int rowsUpdated = 0;
                    // Executing fills rowsUpdated, which is not used further; only the returned
                    // status string decides success.
                    retStr = hyperDocDb.ExecuteUpdateSQL(ref rowsUpdated);
                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
                else
                {
                    // The ? is the last value, matching level_5_area as the last column in the
                    // list.
                    string sqlCommString = "insert into level_5 (level_4_id, level_5_isyid, level_5_id, level_5_name, level_5_description, level_5_area) values ('" + floorCode + "', '" + probldZoneCode + "', '" + zoneId + "', '" + zoneCode + " " + zoneName + "',  '" + zoneName + "' , ?)";
                    hyperDocDb.NewInsertCommand(sqlCommString);
                    // The parameter is registered against the "Insert" command created on the line
                    // above, so these two calls must stay in this order.
                    hyperDocDb.NewParameterValue("Insert", "level_5_area", "double", 0, zoneArea);

                    int rowsInserted = 0;
                    retStr = hyperDocDb.ExecuteInsertSQL (ref rowsInserted);
                    if (retStr != "OK")
                    {
                        throw new DatabaseException(retStr);
                    }
                }
            }
            catch (DatabaseException e)
            {
                retStr = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                retStr = e.Message;
            }


            return retStr;
        }




    }
}
