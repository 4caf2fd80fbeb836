/*
 * Looks up the tiltak_arbordr rows linked to a job object id and counts them, catching database
 * and other failures into a status message.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{

    public class cFENRIVIOFunctions
    {
        public static void UpdateMaintenanceActions(DatabaseHandler conn, string s_jobobj, string s_systemstatus)
        {
            string message = "OK";
            try
            {
                // An empty id skips the lookup; a null id throws here and lands in the general
                // catch.
                if (s_jobobj.Length > 0)
                {
                    DataSet rs = new DataSet();

                    long jobId;
                    // Parsing to long means only a numeric id reaches the SQL text; " 42 " is
                    // trimmed to 42.
                    if (!long.TryParse(s_jobobj.Trim(), out jobId)) throw new DatabaseException("Invalid job object id");

                    string sqlTiltak = "select tilt_objectid from tiltak_arbordr where ao_objectid = " + jobId;
                    message = conn.GetDataSet(rs, "tiltak_arbordr", sqlTiltak);
                    // GetDataSet signals failure by its returned string, so anything but "OK" is
                    // rethrown.
                    if (message != "OK") throw new DatabaseException(message);
                    int cnt = rs.Tables["tiltak_arbordr"].Rows.Count;
                }
            }
            catch (DatabaseException ex)
            {
                message = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
        }
    }
}
